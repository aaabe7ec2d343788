/*
 * Static timing helpers built on UTC ticks and the Unity frame clock. One pair turns the current
 * time into milliseconds, less a fixed tick offset and the shared timeDif, and can keep only its
 * low digits. A second pair measures seconds elapsed since such a short stamp, wrapping when the
 * low digits roll over. StartDelay and GetDelayTime form a separate frame-based stopwatch.
 */
using UnityEngine;
using System;

public class NorTools {

        private static float delayTime = 0f;
		
         /// <summary>
         /// Offset removed from every computed time: getTime subtracts it in ticks before dividing,
         /// getCurrentTimeScond subtracts it in milliseconds after dividing.
         /// </summary>
         public static long timeDif=0;


         private static DateTime dt = DateTime.UtcNow;

         public static void StartDelay()
         {
             delayTime = 0;
         }

		 /// <summary>
		 /// Adds this frame's deltaTime on each call, so it tracks elapsed time only when called
		 /// once per frame after StartDelay.
		 /// </summary>
		 public static float GetDelayTime(){

             delayTime += Time.deltaTime;
             return delayTime;
		 }

        public static long getOrgTime()
        {
			
            return DateTime.UtcNow.Ticks;
        }

		public static long getTime(bool isShort)
		{
            
            if (isShort)
            {
                // Dividing ticks by 10000 gives milliseconds; the short form keeps only the digits
                // after the ninth.
                string str = (decimal.ToInt64(decimal.Divide(DateTime.UtcNow.Ticks - 621355968000000000 - timeDif, 10000))).ToString();
                return long.Parse((str).Substring(9));
            }
            else
            {

                return decimal.ToInt64(decimal.Divide((DateTime.UtcNow.Ticks - 621355968000000000 - timeDif), 10000));
            }
			
		}


        static public float getTimeDiffrents(long l)
        {

            // Example: a current short stamp of 150 minus a stored 9900 gives -9750, which wraps
            // to 250, or 0.25 seconds.
            long tmp = getTime(true) - l;

            if (tmp < 0)
            {

                tmp = 10000 + tmp;

            }
            return tmp / 1000.0f;
        }



        public static long getCurrentTimeScond(bool isShort)
        {
            if (isShort)
            {
                string str = (decimal.ToInt64(decimal.Divide(DateTime.UtcNow.Ticks - 621355968000000000, 10000)) - timeDif).ToString();
                return long.Parse((str).Substring(8));
            }
            else
            {
                return decimal.ToInt64(decimal.Divide(DateTime.UtcNow.Ticks - 621355968000000000, 10000)) - timeDif;
            }
        }


        static public float getTimeDiffrent(long l)
        {

            // Example: a current short stamp of 200 minus a stored 99800 gives -99600, which wraps
            // to 400, or 0.4 seconds.
            long tmp = getCurrentTimeScond(true) - l;

            if (tmp < 0)
            {

                tmp = 100000 + tmp;

            }
            return tmp / 1000.0f;
        }
}
