using System;

namespace LORVAVEX.PROCNASA.BackgroundTask
{
    /// <summary>
    /// Arguments of CLS_BackgroundCallBack.GralCallBack: the response a background process fired.
    /// </summary>
    public class CLS_BackgroundResponse : EventArgs
    {
        public CLS_BackgroundResponseInfo Response { get; private set; }

        public CLS_BackgroundResponse(CLS_BackgroundResponseInfo Response)
        {
            this.Response = Response;
        }
    }
}
