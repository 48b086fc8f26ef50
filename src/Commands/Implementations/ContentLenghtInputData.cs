using System;

namespace Commands.Implementations
{
    public class ContentLenghtInputData : EventArgs
    {
        public long ContentLenght;

        public ContentLenghtInputData(long contentLength)
        {
            ContentLenght = contentLength;
        }
    }
}
