using UnityEngine;
using System.Text;

namespace Framework {
    public static class StringBuilderExtention
    {
        // 経過秒から、ミリ秒付きの表示文字列を作る
        public static StringBuilder AddMsecFromSec (this StringBuilder sb, float tm)
        {
            // Seconds to milliseconds with three truncated decimals: 0.0123456 s gives val 123456
            // and "12.345". val is a long, so times of minutes or hours fit.
            long val = (long)(tm * 1000 * GetPow10(4));
            sb.Append (val / GetPow10 (4));
            sb.Append (".");
            for (int i = 1; i < 4; ++i) {
                int f = (int)(val / GetPow10 (4-i) % 10);
                sb.Append (f);
            }
            return sb;
        }

        // 経過ナノ秒から、ミリ秒付きの表示文字列を作る
        public static StringBuilder AddMsecFromNanosec (this StringBuilder sb, long nanosec)
        {
            // A float keeps about seven significant digits, so large nanosecond counts lose their
            // low digits.
            float tm = nanosec / 1000000000.0f;
            return AddMsecFromSec( sb, tm );
        }

        static int GetPow10(int p) {
            int rst = 1;
            for (int i = 0; i < p; ++i) {
                rst *= 10;
            }
            return rst;
        }
    }
}
