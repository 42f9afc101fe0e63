/*
 * Tracks automatic rewarded-video requests and the money they grant, through a lazily created
 * singleton. It is a plain class, so its Update runs only when other code calls it each frame. The
 * first request fires about nine seconds in, then one every TIME_PERIOD_TO_SHOW_ADVERTISING
 * seconds while that period is positive. ShowVideo counts a view down; DoOnClosed also pays
 * PerVideoMoneyIncrease, DoOnFail pays nothing, and with advertising disabled ShowVideo pays at
 * once.
 */
using UnityEngine;

namespace RALNEVAN.OneClickAdvertising
{
    public class AdversitingHandler
    {
        ///---- S I N G L E T O N ----
        public static AdversitingHandler Singleton = null;
        /// <summary>
        /// Private, so instances come only from LoadIfNotExists; only the first instance becomes
        /// Singleton and gets its timer set.
        /// </summary>
        private AdversitingHandler(string zone)
        {
            if (Singleton == null)
            {
                Singleton = this;
                timeBetweenAutomaticVideos = BasicDefines.TIME_PERIOD_TO_SHOW_ADVERTISING;
            }
        }

        void OnDestroy()
        {
            Singleton = null;
        }

        /***************VARIABLES*/
        public static bool ADDS_ALREADY_STARTED = false;
        float timeBetweenAutomaticVideos;
        public int leftVideosToSee;

        public int actualPlayerMoney = 0;
        public int PerVideoMoneyIncrease = 2500;

        public bool weCanSeeVideosNow = true;     //If we probably can, more often than expected
        /// <summary>
        /// Seconds until the first automatic request; it is set to 999999 once used or once a
        /// periodic request fires, so in practice it does not trigger again.
        /// </summary>
        float showVideoInTheBeginningCounter = 9f;
        /***************VARIABLES*/


        public void Update()
        {
            if (showVideoInTheBeginningCounter <= 0)
            {
                showVideoInTheBeginningCounter = 999999;

                ShowVideo(true, "AdversitingHandler:Update A2");
            }
            showVideoInTheBeginningCounter -= Time.deltaTime;

            if (BasicDefines.TIME_PERIOD_TO_SHOW_ADVERTISING > 0)
            {
                // Example with the 180-second period: the counter starts at 180 when the singleton
                // is built, reaches zero after three minutes of Update calls, requests a video and
                // restarts at 180.
                if (timeBetweenAutomaticVideos <= 0f)
                {
                    timeBetweenAutomaticVideos = BasicDefines.TIME_PERIOD_TO_SHOW_ADVERTISING;

                    showVideoInTheBeginningCounter = 999999;
                    ShowVideo(true, "AdversitingHandler:Update B");
                }
                timeBetweenAutomaticVideos -= Time.deltaTime;
            }
        }

        public void ShowVideo(bool rewarded, string zone)
        {
            Debug.Log("ShowVideo -> " + zone);

            // Creates the singleton if none exists. The counters below change on the instance this
            // method is called on, and Singleton is only checked for null.
            LoadIfNotExists("ShowVideo in " + zone);
            if (BasicDefines.ADVERTISING_ENABLED)
            {
                if (Singleton != null)
                {
                    bool isShowing = false;
                    if (isShowing)
                    {
                        //There are other ads actually playing!
                        Singleton.weCanSeeVideosNow = false;
                    }
                    else
                    {
                        // Counts down and clamps at zero: 1 becomes 0, and 0 becomes -1 and then
                        // 0.
                        leftVideosToSee--;      //See the videos we want until timeBetweenAutomaticVideos expires
                        if (leftVideosToSee <= 0)
                        {
                            leftVideosToSee = 0;
                        }

                        weCanSeeVideosNow = true;
                    }
                }
            }
            else
            {
                //We simulate the activity
                actualPlayerMoney += PerVideoMoneyIncrease;
                leftVideosToSee = 0;
            }
        }

        /// <summary>
        /// Same countdown as ShowVideo, but no money is granted.
        /// </summary>
        public void DoOnFail()
        {
            leftVideosToSee--;      //See the videos we want until timeBetweenAutomaticVideos expires
            if (leftVideosToSee <= 0)
            {
                leftVideosToSee = 0;
            }

            if (leftVideosToSee > 0)
            {
          
            }
            weCanSeeVideosNow = true;
        }

        public void DoOnClosed()
        {
            leftVideosToSee--;      //See the videos we want until timeBetweenAutomaticVideos expires
            if (leftVideosToSee <= 0)
            {
                leftVideosToSee = 0;
            }

            if (leftVideosToSee > 0)
            {
            }

            weCanSeeVideosNow = true;
            // Each close adds PerVideoMoneyIncrease, so starting from 0, one closed video leaves
            // 2500.
            actualPlayerMoney += PerVideoMoneyIncrease;
        }

        public static void LoadIfNotExists(string zone)
        {
            if (Singleton == null)
            {
                Singleton = new AdversitingHandler(zone);
            }
        }
    }
}
