/*
 * Declares two static methods with empty bodies, so calling either has no effect.
 */
using System;

namespace QUASADEXAppFeatures
{
    public class DotfDetection
    {
        public static void QUASADEXAppFeatures_Detect()
        {
        }

        static public void handle(Boolean isTampered)
        {
        }
    }
}
