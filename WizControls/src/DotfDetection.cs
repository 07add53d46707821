/*
 * Defines two public static methods whose bodies are empty, so calling them does nothing.
 */
#region Using directives

using System;

#endregion

namespace WizControls
{
    public class DotfDetection
    {
        //WizControls_Detect
        public static void WizControls_Detect()
        {
        }

        //handle
        public static void handle(Boolean isTampered)
        {
        }
    }
}
