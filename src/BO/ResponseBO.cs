namespace ElectroNotify.BO
{
    /// <summary>
    /// What MasterDAL returns: successInd is 1 when the call succeeded, 0 when it failed.
    /// </summary>
    public class ResponseBO
    {
        public int successInd { get; set; }
    }
}
