/*
 * Event arguments carrying the download's completion amount as a float for the progress view.
 */
using System;

namespace Data
{
    public class ProgressBarEventData : EventArgs
    {
        public float PercentageOfCompletion { get; }

        public ProgressBarEventData(float percentageOfCompletion)
        {
            PercentageOfCompletion = percentageOfCompletion;
        }
    }
}
