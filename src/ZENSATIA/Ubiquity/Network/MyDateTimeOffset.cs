/*
 * Holds a date-time and an offset as two public fields and orders instances by their sum, so
 * collections of them can be sorted through IComparable.
 */
using System;


namespace ZENSATIA.Ubiquity.Network
{
    internal class MyDateTimeOffset : IComparable
    {
        public System.DateTime DateTime = new System.DateTime();
        public System.TimeSpan Offset = new System.TimeSpan();

        public MyDateTimeOffset()
        {
        }

        public MyDateTimeOffset(System.DateTime datetime, System.TimeSpan offset)
        {
            this.DateTime = datetime;
            this.Offset = offset;
        }

        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;
            if (!(obj is ZENSATIA.Ubiquity.Network.MyDateTimeOffset))
                throw new System.ArgumentException("Compared object is not of MyDateTimeOffset");
            ZENSATIA.Ubiquity.Network.MyDateTimeOffset myDateTimeOffset = (ZENSATIA.Ubiquity.Network.MyDateTimeOffset)obj;

            // Each side is reduced to DateTime plus Offset before comparing. For example, 10:00
            // with +2h and 11:00 with +1h both give 12:00 and compare as equal.
            if ((this.DateTime + this.Offset) > (myDateTimeOffset.DateTime + myDateTimeOffset.Offset))
                return 1;
            if ((this.DateTime + this.Offset) < (myDateTimeOffset.DateTime + myDateTimeOffset.Offset))
                return -1;
            return 0;
        }
    }
}
