/*
 * Orders KeyData items by d_time ascending, so later times sort after earlier ones, and can be
 * passed to sorts as an IComparer. Items that are Equals or have identical ticks compare as 0. If
 * y is null after the equality check, the result is also 0.
 */
using System;
using System.Collections.Generic;

namespace SEC
{
    public class KeyDataSorted : IComparer<KeyData>
    {
        public int Compare(KeyData x, KeyData y)
        {
            int ret;
            if (x.Equals(y))
            {
                ret = 0;
            }
            else
            {
                if (x != null && y != null)
                {
                    if (x.d_time.Ticks - y.d_time.Ticks > 0)
                    {
                        ret = 1;
                    }
                    else if (x.d_time.Ticks - y.d_time.Ticks < 0)
                    {
                        ret = -1;
                    }
                    else
                    {
                        ret = 0;
                    }
                }
                else
                {
                    ret = 0;
                }
            }
            return ret;
        }
    }
}
