/*
 * Keeps the daily reward streak day and the last reward time in an ILoadSave store, and probes the
 * network by fetching the first 80 characters of a public web page. The LoadSave property must be
 * set before any load or save call, because the constructor leaves it null. Times are written and
 * read as text through the same fixed en-GB culture, so the saved string parses back the same way
 * whatever the device locale.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using WelbeVel.Utility;

namespace WelbeVel.GamerServices.DailyReward.Service
{
    [Serializable]
    public class DailyRewardService : IDailyRewardService
    {
        private const string REWARDED_DAY_PREFIX = "REWARDED_DAY_PREFIX";
        private const string LAST_REWARDED_TIME_PREFIX = "LAST_REWARDED_TIME_PREFIX";

        private ILoadSave loadSave;

        public ILoadSave LoadSave
        {
            get { return loadSave; }
            set { loadSave = value; }
        }


        public DailyRewardService()
        {
        }

        public int LoadCurrentDay()
        {
            return loadSave.GetInt(REWARDED_DAY_PREFIX, 0);
        }

        public DateTime LoadLastRewardedDay()
        {
            var provider = CultureInfo.CreateSpecificCulture("en-GB");
            // The stored text, or DateTime.MinValue as text when the key is absent, is parsed with
            // the same culture that SaveLastRewardedDay writes with.
            return DateTime.Parse(loadSave.GetString(LAST_REWARDED_TIME_PREFIX, DateTime.MinValue.ToString(provider)), provider);
        }

        public void SaveCurrentDay(int day)
        {
            loadSave.SetInt(REWARDED_DAY_PREFIX, day);
        }

        public void SaveLastRewardedDay(DateTime time)
        {
            var provider = CultureInfo.CreateSpecificCulture("en-GB");
            // The culture's general format keeps whole seconds only, so a time of 10:15:30.750
            // saved here loads back as 10:15:30.
            loadSave.SetString(LAST_REWARDED_TIME_PREFIX, time.ToString(provider));
        }

        public DateTime GetSecureTime()
        {
            // Returns the device's local clock.
            return DateTime.Now;
        }

        public bool CheckInternetConnectivity()
        {
            // Blocks the caller for up to the request timeouts; any failure yields an empty string
            // and so false.
            string content = GetHtmlFromUrl("http://google.com");

            if (content == string.Empty)
                return false;

            // The result is true only when the fetched prefix contains this marker text.
            if (!content.Contains("schema.org/WebPage"))
                return false;

            return true;
        }
        private string GetHtmlFromUrl(string resource)
        {
            string htmlCode = string.Empty;
            var req = (HttpWebRequest)WebRequest.Create(resource);
            // Both timeouts are in milliseconds, so connecting and reading each give up after 4.5
            // seconds.
            req.Timeout = 4500;
            req.ReadWriteTimeout = 4500;

            try
            {
                using (var response = (HttpWebResponse)req.GetResponse())
                {
                    int statusCode = (int)response.StatusCode;
                    // Only a status from 200 to 298 gets its body read; any other status leaves
                    // the result empty.
                    if (statusCode >= 200 && statusCode < 299)
                    {
                        using (var sr = new StreamReader(response.GetResponseStream()))
                        {
                            char[] read = new char[80];
                            // Reads at most 80 characters in one call; unfilled slots stay '\0'
                            // and are still appended, so a successful read always yields 80
                            // characters.
                            sr.Read(read, 0, read.Length);
                            foreach (char ch in read)
                                htmlCode += ch;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return htmlCode;
        }

    }
}
