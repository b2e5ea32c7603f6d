namespace GameFoundation.Services
{
    /// <summary>
    /// err is null or empty on success.
    /// </summary>
    public delegate void ActionResult(string err);

    public delegate void RestoreResult(bool ok);

    public interface IPurchaseService
    {
        void Init(ActionResult resultCb);
        bool HaveProduct(string id);
        void Buy(string id, ActionResult resultCb);
        void Restore(RestoreResult resultCb);
    }
}
