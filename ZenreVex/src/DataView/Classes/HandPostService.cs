using System.Net;
using System.Text;
using System.Threading.Tasks;
using ZenreVex.Common;
using ZenreVex.Config;

namespace ZenreVex.DataView.Classes
{
    /// <summary>
    /// Shares a hand: posts its history as text to the hand-sharing server (ConfigHandShare), which
    /// answers with the link to the shared hand.
    /// </summary>
    public static class HandPostService
    {
        /// <summary>
        /// The link the server answers with, or null when posting fails or the answer is blank.
        /// </summary>
        public static async Task<string> Post(string handHistory)
        {
            try
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    client.Headers[HttpRequestHeader.ContentType] = "text/plain; charset=utf-8";
                    string answer = await client.UploadStringTaskAsync(ConfigHandShare.I.ServerUrl, handHistory);
                    return string.IsNullOrWhiteSpace(answer) ? null : answer.Trim();
                }
            }
            catch (WebException e)
            {
                LogSessions.Network?.LogException("Can't post the hand to " + ConfigHandShare.I.ServerUrl, e);
                return null;
            }
        }
    }
}
