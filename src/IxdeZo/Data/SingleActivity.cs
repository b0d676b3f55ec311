/*
 * Holds one activity as deserialized from the server's key list, which ActivityInfo's constructor
 * turns into a 05:00-aligned time window.
 */
using System;

namespace IxdeZo.Data
{
    public class SingleActivity
    {
        public DateTime BeginDate;

        public DateTime EndDate;

        public string ActivityName;

        public int ActivityVersion;

        public string ButtonName;

        public float DiscountValue;
    }
}
