/*
 * Event arguments carrying a message that the states pass along when moving to the next state.
 */
using System;

namespace Data
{
    public class InfoTextData : EventArgs
    {
        public string TextToShow { get; }

        public InfoTextData(string textToShow)
        {
            TextToShow = textToShow;
        }
    }
}
