/*
 * Coroutine that animates a float from its current value to a target along an AnimationCurve,
 * writing through the setter each frame.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GameFoundation.Util
{
    public static class Tween
    {
        public static IEnumerator Update(Func<float> getter, Action<float> setter, float targetValue, 
            float speed, AnimationCurve animationCurve)
        {
            var curValue = getter();
            var diffValue = targetValue - curValue;
            var time = 0f;

            while (true) {
                // Progress advances by speed per second: speed 1 finishes in about one second,
                // speed 2 in about half.
                time += Time.deltaTime * speed;
                var curveValue = animationCurve.Evaluate(time);
                var value = curValue + diffValue * curveValue;
                setter(value);
                
                // The last step may pass 1, so the final value is the curve at that time, not
                // exactly at 1.
                if (time >= 1) {
                    yield break;
                } else {
                    yield return new WaitForEndOfFrame();
                }
            }
        }
    }
}
