/*
 * Snaps a horizontal ScrollRect to whole pages after each drag and tells the page being left and
 * the page entered. Pages are the content's children, spaced evenly in normalized position, and
 * each has a matching pagination indicator child that is tweened to 1.5 scale while its page is
 * current. Start computes the spacing and announces the first page. OnEndDrag moves at most one
 * page per drag, tweens the scroll position with the shared curve, and sends OnExit then OnEnter
 * to IPageEvent handlers on the page objects.
 */
using GameFoundation.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameFoundation.Components.UI
{
    [RequireComponent(typeof(ScrollRect))]
    public class PageController : MonoBehaviour, IEndDragHandler
    {
        [SerializeField] private AnimationCurve _animationCurve;
        [SerializeField] private float _animationSpeed = 1f;
        [SerializeField] private HorizontalLayoutGroup _pagination;
        
        private ScrollRect _scrollRect;
        /// <summary>
        /// Normalized distance between neighbouring pages, 1 / (pages - 1); e.g. 0.25 for five
        /// pages.
        /// </summary>
        private float _horizontalNormalizedGap = 1f;
        /// <summary>
        /// Normalized position of the current page, kept in step with _curPageIndex.
        /// </summary>
        private float _curHorizontalNormalizePos = 0;
        private int _curPageIndex = 0;

        private void Start()
        {
            _scrollRect = GetComponent<ScrollRect>();
            // With zero or one page there is nothing to page through, so no indicator is scaled
            // and no event is sent.
            if (_scrollRect.content.childCount <= 1) {
                return;
            }
            
            if (_scrollRect.content.childCount != _pagination.transform.childCount) {
                Debug.LogError("Pagination child count must match content!");
                return;
            }

            if (_scrollRect.content.childCount > 1) {
                // n pages sit at 0, gap, 2·gap … 1; for four pages the gap is 1/3.
                _horizontalNormalizedGap = 1f / (_scrollRect.content.childCount - 1);
            }
            
            CurPageExecute((x, y) => x.OnEnter());
            _pagination.transform.GetChild(_curPageIndex).localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if(_scrollRect.content.childCount <= 1) {
                return;                
            }
            
            // Elastic scrolling may pull past either end; the first and last pages are the limits.
            var diff = Mathf.Clamp01(_scrollRect.horizontalNormalizedPosition) - _curHorizontalNormalizePos;
            var absDiff = Mathf.Abs(diff);
            // A drag counts only when it passes half a gap. E.g. gap 0.25, current 0.25, release
            // at 0.4: diff 0.15 > 0.125, so the view moves to 0.5 and the next page. Otherwise it
            // springs back to 0.25. Longer drags still move only one page.
            if (absDiff > _horizontalNormalizedGap / 2) {
                // diff / absDiff is ±1, which gives the direction of the move.
                var sign = Mathf.RoundToInt(diff / absDiff);
                var targetPos = _curHorizontalNormalizePos + _horizontalNormalizedGap * sign;
                _curHorizontalNormalizePos = targetPos;
                TweenUpdateScrollRectHorizontalPos(targetPos, _animationSpeed);
                // The old indicator shrinks and gets OnExit before the index changes. Then the new
                // one grows and gets OnEnter, so the order of these lines matters.
                CurPaginationItemScale(1);
                CurPageExecute((x, y) => x.OnExit());
                _curPageIndex += sign;
                CurPaginationItemScale(1.5f);
                CurPageExecute((x, y) => x.OnEnter());
            } else {
                TweenUpdateScrollRectHorizontalPos(_curHorizontalNormalizePos, _animationSpeed);
            }
        }

        private void TweenUpdateScrollRectHorizontalPos(float targetPos, float speed)
        {
            var coroutine = Tween.Update(() => _scrollRect.horizontalNormalizedPosition, v => _scrollRect.horizontalNormalizedPosition = v, targetPos, speed, _animationCurve);
            StartCoroutine(coroutine);
        }

        private void TweenUpdatePaginationScale(Transform paginationItem, float targetScale, float speed)
        {
            var coroutine = Tween.Update(() => paginationItem.localScale.x, v => paginationItem.localScale = new Vector3(v, v, v), targetScale, speed, _animationCurve);
            StartCoroutine(coroutine);
        }

        private void CurPaginationItemScale(float targetScale)
        {
            TweenUpdatePaginationScale(_pagination.transform.GetChild(_curPageIndex), targetScale, _animationSpeed);
        }

        /// <summary>
        /// Runs fn on the IPageEvent handlers of the current page's GameObject, with no event data.
        /// An index past the last page sends nothing.
        /// </summary>
        private void CurPageExecute(ExecuteEvents.EventFunction<IPageEvent> fn)
        {
            if (_curPageIndex >= _scrollRect.content.childCount) {
                return;
            }

            var curPage = _scrollRect.content.GetChild(_curPageIndex).gameObject;
            ExecuteEvents.Execute(curPage, null, fn);
        }
        
        /// <summary>
        /// Implemented by components on page objects to react when their page becomes or stops
        /// being current.
        /// </summary>
        public interface IPageEvent : IEventSystemHandler
        {
            void OnEnter();
            void OnExit();
        }
    }
}
