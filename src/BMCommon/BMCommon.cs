using UnityEngine;

namespace BMCommon
{
    public static class Share
    {
        private const string FeedbackMail = "mailto:feedback@example.com?subject=Feedback";

        /// <summary>Opens a mail to the support address.</summary>
        public static void SendFeedback()
        {
            Application.OpenURL(FeedbackMail);
        }
    }
}
