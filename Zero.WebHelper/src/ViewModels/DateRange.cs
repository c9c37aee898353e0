/*
 * Holds a date range as From and To DateTime values, exposed through plain get/set properties over
 * private fields.
 */
using System;

namespace Zero.WebHelper.ViewModels
{
    public class DateRange
    {

        private DateTime _from;
        private DateTime _to;

        public DateTime From { get { return _from; } set { _from = value; } }

        public DateTime To { get { return _to; } set { _to = value; } }


    }
}
