/*
 * Event arguments carrying a content length in a mutable public long field.
 */
using System;

namespace Commands.Implementations
{
    public class ContentLenghtInputData : EventArgs
    {
        public long ContentLength;

        public ContentLenghtInputData(long contentLength)
        {
            ContentLength = contentLength;
        }
    }
}
