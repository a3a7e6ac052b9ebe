/*
 * Holds a table of typed columns read from a compact binary blob, taken either from a Resources
 * TextAsset or from a byte array, and can write it back with GetData in the same layout. Load
 * reads a header (field count, record count, one type byte per field), then fixed-width
 * little-endian numbers row by row, then a trailing area of zero-terminated UTF-8 strings in the
 * same row and column order. Each row also gets a hidden int column after the user fields that
 * holds its load position. Lookups, counts, edits, sorting and deletion all work on the first
 * Count rows of Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Scripting;

namespace Framework {
    public sealed class Db
    {
        /// <summary>
        /// Type codes as stored in the per-field type bytes. SHORT takes 2 bytes in the fixed part,
        /// BYTE 1 and INT 4; STRING takes none there, because its text sits in the trailing string
        /// area.
        /// </summary>
        private const int DB_FIELD_SHORT = 0; // short形
        private const int DB_FIELD_BYTE = 1; // byte形
        private const int DB_FIELD_STRING = 2; // string形
        private const int DB_FIELD_INT = 3; // int形

        /// <summary>
        /// Index of the hidden row-number column; after Load it equals the user field count, so it
        /// is the last cell of every row.
        /// </summary>
        private int OidClm;
        private int OID;
        /// <summary>
        /// Type code per column, plus one final slot for the hidden column, which is always INT.
        /// </summary>
        private int[] Field;
        /// <summary>
        /// Jagged rows of cells, each with one cell per user field plus the hidden one. Only the
        /// first Count rows are live, and after DeleteRecord later slots may be null or stale.
        /// </summary>
        private DbVal[][] Data;
        public int Count { get; private set; }

        /// <summary>
        /// Loads from the Resources asset at path name; if Init fails, Field and Data stay null.
        /// </summary>
        public Db(string name)
        {
            Count = 0;
            OidClm = 0;
            OID = 0;
            Init(name);
        }

        /// <summary>
        /// Parses data from offset; a null array leaves the table empty without error.
        /// </summary>
        public Db(byte[] data, int offset = 0)
        {
            Count = 0;
            OidClm = 0;
            OID = 0;
            if (data != null)
            {
                Load(data, offset);
            }
        }

        /// <summary>
        /// Returns false for an empty name or a path with no TextAsset, leaving the current table
        /// as it was; otherwise replaces it through Load and returns true.
        /// </summary>
        public bool Init(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            TextAsset ta = Resources.Load(name) as TextAsset;
            if (ta == null || ta.bytes == null)
            {
                return false;
            }
            Load(ta.bytes, 0);
            ta = null;
            return true;
        }

        /// <summary>
        /// Load calls this after zeroing Count and before parsing, so a reload never mixes old and
        /// new rows.
        /// </summary>
        public void Release()
        {
            Field = null;
            Data = null;
        }
        
        //
        // get関数
        //

        // [r][c]の値を取得
        public int GetInt(int r, int c)
        {
            // The row is taken modulo Count, so with Count 5, r 7 reads row 2; Count must be above
            // zero and r non-negative. After Load, string columns hold 0 here, and column OidClm
            // gives the row's load position.
            return Data[r % Count][c].mInt;
        }

        // [r][c]の値を取得
        public string GetStr(int r, int c)
        {
            // Uses the same row wrapping as GetInt. Load and SetStr fill only string columns, so
            // other columns return null. A string that was empty in the blob comes back as an
            // empty string.
            return Data[r % Count][c].mStr;
        }

        /// <summary>
        /// Scans from rStart to the last live row and returns the first matching index, or -1. The
        /// column type is not checked, so it compares the int slot of whatever column c is.
        /// </summary>
        public int StrInt(int rStart, int c, int val)
        {
            for (int r = rStart; r < Count; r++)
            {
                if (Data[r][c].mInt == val)
                {
                    return r;
                }
            }

            return -1;
        }

        /// <summary>
        /// Searches only string columns; any other type gives -1 at once. Empty or null cells are
        /// skipped, so searching for an empty string never matches. CompareTo is the culture-aware
        /// string comparison.
        /// </summary>
        public int StrStr(int rStart, int c, string str)
        {
            if (Field[c] == DB_FIELD_STRING)
            {
                for (int r = rStart; r < Count; r++)
                {
                    if (!string.IsNullOrEmpty(Data[r][c].mStr) && Data[r][c].mStr.CompareTo(str) == 0)
                    {
                        return r;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Counts matching rows from rStart to the end; gives 0 when rStart is at or past Count.
        /// </summary>
        public int CountInt(int rStart, int c, int val)
        {
            int idx = 0;
            for (int r = rStart; r < Count; r++)
            {
                if (Data[r][c].mInt == val)
                {
                    idx++;
                }
            }

            return idx;
        }

        /// <summary>
        /// Matches as StrStr does but counts every hit; non-string columns give 0.
        /// </summary>
        public int CountStr(int rStart, int c, string str)
        {
            int idx = 0;
            if (Field[c] == DB_FIELD_STRING)
            {
                for (int r = rStart; r < Count; r++)
                {
                    if (!string.IsNullOrEmpty(Data[r][c].mStr) && Data[r][c].mStr.CompareTo(str) == 0)
                    {
                        idx++;
                    }
                }
            }

            return idx;
        }

        /// <summary>
        /// Returns the first row from rStart whose value differs from val, or -1 when all remaining
        /// rows equal it.
        /// </summary>
        public int StrNotInt(int rStart, int c, int val)
        {
            for (int r = rStart; r < Count; r++)
            {
                if (Data[r][c].mInt != val)
                {
                    return r;
                }
            }

            return -1;
        }

        /// <summary>
        /// Empty or null cells count as neither equal nor different, so a column of only empty
        /// strings gives -1.
        /// </summary>
        public int StrNotStr(int rStart, int c, string str)
        {
            if (Field[c] == DB_FIELD_STRING)
            {
                for (int r = rStart; r < Count; r++)
                {
                    if (!string.IsNullOrEmpty(Data[r][c].mStr) && Data[r][c].mStr.CompareTo(str) != 0)
                    {
                        return r;
                    }
                }
            }

            return -1;
        }

        //
        // set関数
        //
        public bool SetInt(int r, int c, int val)
        {
            // The bounds include the hidden column (c may equal OidClm), and no type check is
            // made, so any column's int slot can be written.
            if ((0 <= r && r < Count) && (0 <= c && c < Field.Length))
            {
                Data[r][c].mInt = val;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes only into string columns. Any other type, or an r or c out of range, returns
        /// false and leaves the cell unchanged.
        /// </summary>
        public bool SetStr(int r, int c, string str)
        {
            if ((0 <= r && r < Count) && (0 <= c && c < Field.Length) && Field[c] == DB_FIELD_STRING)
            {
                Data[r][c].mStr = str;
                return true;
            }

            return false;
        }

        //
        // sort関数
        //
        public void sortSub(int fIdx, int lIdx, int sCol, int rVal)
        {
            // Quicksorts rows fIdx to lIdx-1 by int column sCol; lIdx is exclusive, which is why
            // it is decremented first. The sign of rVal sets the direction, since every difference
            // is multiplied by it: positive sorts ascending, negative descending. Example:
            // sortSub(0, Count, OidClm, 1) restores load order. The range must hold at least one
            // row.
            lIdx--;
            if (fIdx != lIdx)
            {
                // The pivot keeps a reference to the middle row array itself. Swaps move row
                // references, not cell values, so the pivot value stays fixed while rows move
                // around it.
                DbVal[] cVal = Data[(fIdx + lIdx) / 2];
                int i = fIdx, j = lIdx;
                while (true)
                {
                    // Hoare partition: i skips rows that belong before the pivot and j skips rows
                    // that belong after it. The pivot and already swapped rows stop each scan
                    // inside the range.
                    while ((Data[i][sCol].mInt - cVal[sCol].mInt) * rVal < 0) { i++; }
                    while ((Data[j][sCol].mInt - cVal[sCol].mInt) * rVal > 0) { j--; }
                    if (i >= j) break;
                    DbVal[] st = Data[i]; Data[i] = Data[j]; Data[j] = st;
                    i++; j--;
                }
                // After the scans cross, i-1 is the last row of the left part and j+1 the first of
                // the right. Each recursive call takes an exclusive end, hence the +1. Parts of
                // one row are not recursed into.
                i--; j++;
                if (fIdx < i) { sortSub(fIdx, i + 1, sCol, rVal); }
                if (j < lIdx) { sortSub(j, lIdx + 1, sCol, rVal); }
            }
        }

        //
        // データの削除
        //
        public void DeleteAll()
        {
            // Field is kept, so GetData still writes the column header with zero records.
            Data = null;
            Count = 0;
        }

        /// <summary>
        /// Shifts the rows after the deleted block down by num and nulls the slots they leave.
        /// Example: with Count 5, DeleteRecord(1, 2) moves rows 3 and 4 into 1 and 2, leaving Count
        /// 3. DeleteRecord(3, 2) moves nothing and only cuts Count to 3. Rows keep their hidden
        /// load number.
        /// </summary>
        public void DeleteRecord(int rStart, int num)
        {
            for (int r = rStart; r < Count - num; r++)
            {
                Data[r] = Data[r + num];
                Data[r + num] = null;
            }
            Count -= num;
        }

        //
        // バイトデータからの読み込み、バイトデータの取得
        //

        // DBの構造を読み込む(バイトデータから)
        // offset:バイトデータ内のオフセット
        public bool Load(byte[] data, int offset)
        {
            // Clears the counters and releases old data first, so every path starts from an empty
            // table; null data returns false. A buffer shorter than its header or records claim
            // throws IndexOutOfRangeException, which is not caught here.
            Count = 0;
            OidClm = 0;
            OID = 0;
            bool ret = true;

            Release();

            if (data != null)
            {
                int idx = offset;

                // データフィールドのサイズ
                int fSize = DataConv.ByteToShort(data, idx); idx += 2;

                // レコード数
                int dNum = (short)DataConv.ByteToShort(data, idx);
                // Both header counts are signed 16-bit little-endian; a record count of 0 or less
                // ends in the empty-table branch below.
                Count = dNum;
                idx += 2;

                // Field has one slot more than the user fields, for the hidden column: fSize 3
                // gives length 4 and OidClm 3.
                Field = new int[fSize + 1];
                for (int f = 0; f < fSize; f++)
                {
                    Field[f] = data[idx] & 0xff;
                    idx++;
                }
                OidClm = fSize;
                Field[OidClm] = DB_FIELD_INT;

                if (dNum > 0)
                {
                    // 文字列格納開始インデックス
                    int sIdx2 = 0;

                    // 文字列以外のデータサイズを数える
                    for (int f = 0; f < fSize; f++)
                    {
                        // Adds up the fixed bytes of one record. String fields add nothing, and
                        // unknown codes are ignored here and when reading, so their cells stay 0
                        // and null.
                        switch (Field[f])
                        {
                            case DB_FIELD_SHORT: sIdx2 += 2; break;
                            case DB_FIELD_BYTE: sIdx2 += 1; break;
                            case DB_FIELD_INT: sIdx2 += 4; break;
                            default: break;
                        }
                    }
                    // Strings start right after all fixed-width records. With fields short, string
                    // and int a record takes 6 bytes. With offset 0 and 3 records, the header and
                    // three type bytes end at 7, so the strings begin at 25.
                    sIdx2 *= dNum;
                    sIdx2 += idx;

                    Data = new DbVal[dNum][];
                    for (int i = 0; i < dNum; i++)
                    {
                        Data[i] = new DbVal[fSize + 1];
                    }
                    for (int r = 0; r < dNum; r++)
                    {
                        // Row numbers count from 0 in file order, so after sorting or deleting,
                        // GetInt(r, OidClm) still tells where a row came from.
                        Data[r][fSize].mInt = OID;
                        OID++;
                        for (int f = 0; f < fSize; f++)
                        {
                            // Fixed fields advance through idx and strings through the separate
                            // sIdx2 cursor, so both areas are consumed row by row in step.
                            switch (Field[f])
                            {
                                case DB_FIELD_SHORT:
                                    Data[r][f].mInt = DataConv.ByteToShort(data, idx);
                                    idx += 2;
                                    break;
                                case DB_FIELD_BYTE:
                                    Data[r][f].mInt = data[idx] & 0xff;
                                    idx++;
                                    break;
                                case DB_FIELD_INT:
                                    Data[r][f].mInt = DataConv.ByteToInt(data, idx);
                                    idx += 4;
                                    break;
                                case DB_FIELD_STRING:
                                    {
                                        int tLen = sIdx2;
                                        // A leading zero byte is an empty string; otherwise tLen
                                        // scans to the terminator. Either way sIdx2 ends one past
                                        // the zero byte: "ab" at 25 decodes bytes 25 and 26 and
                                        // leaves sIdx2 at 28.
                                        if (data[sIdx2] == 0)
                                        {
                                            Data[r][f].mStr = "";
                                        }
                                        else
                                        {
                                            do
                                            {
                                                tLen++;
                                            } while (data[tLen] != 0);
                                            Data[r][f].mStr = System.Text.Encoding.UTF8.GetString(data, sIdx2, tLen - sIdx2);
                                        }
                                        sIdx2 = tLen + 1;
                                        break;
                                    }
                            }
                        }
                    }
                }
                else
                {
                    // With no records, the rows are dropped but Field stays, so the column types
                    // remain known and Load still returns true.
                    Data = null;
                    Count = 0;
                }
            }
            else
            {
                ret = false;
            }

            return ret;
        }

        // DBの構造をバイトデータ配列に変換して取得する
        public byte[] GetData()
        {
            // Writes the layout Load reads: field and record counts as 2-byte little-endian
            // values, one type byte per user field, the fixed values of all live rows, then each
            // string cell as UTF-8 plus a zero byte. The hidden column is left out (Field.Length -
            // 1), so a reload renumbers the rows in their current order.
            byte[] ret = null;
            ByteArrayOutputStream os = null;
            byte[] work = null;
            try
            {
                os = new ByteArrayOutputStream();
                work = new byte[4];

                // データフィールド数
                DataConv.ShortToByte(ref work, 0, Field.Length - 1);
                os.write(work, 0, 2);

                // レコード数
                DataConv.ShortToByte(ref work, 0, Count);
                os.write(work, 0, 2);

                // データフィールド
                for (int f = 0; f < Field.Length - 1; f++)
                {
                    os.write((byte)(Field[f] & 0xff));
                }

                // データ
                for (int r = 0; r < Count; r++)
                {
                    for (int f = 0; f < Field.Length - 1; f++)
                    {
                        switch (Field[f])
                        {
                            case DB_FIELD_SHORT:
                                DataConv.ShortToByte(ref work, 0, Data[r][f].mInt);
                                os.write(work, 0, 2);
                                break;

                            case DB_FIELD_BYTE:
                                os.write((byte)(Data[r][f].mInt & 0xff));
                                break;

                            case DB_FIELD_INT:
                                DataConv.IntToByte(ref work, 0, Data[r][f].mInt);
                                os.write(work, 0, 4);
                                break;
                        }
                    }
                }

                // 文字列
                for (int r = 0; r < Count; r++)
                {
                    for (int f = 0; f < Field.Length - 1; f++)
                    {
                        if (Field[f] == DB_FIELD_STRING)
                        {
                            // A null string cell writes only the terminator, so it reads back as
                            // an empty string.
                            if (Data[r][f].mStr != null)
                            {
                                byte[] si = System.Text.Encoding.UTF8.GetBytes(Data[r][f].mStr);
                                os.write(si, 0, si.Length);
                            }
                            os.write((byte)0);
                        }
                    }
                }

                ret = os.toByteArray();
            }
            catch (Exception m)
            {
                // Any exception is logged and turns into a null result, including the
                // NullReferenceException raised when nothing was loaded and Field is null.
                Debug.unityLogger.LogError("DB ERROR getData", m.ToString());
                ret = null;
            }
            finally
            {
                if (os != null)
                {
                    try
                    {
                        os.close();
                    }
                    catch (Exception e2)
                    {
                        Debug.unityLogger.LogError("DB ERROR getData", e2.ToString());
                    }
                }
                work = null;
            }
            return ret;
        }

        public void PrintDebug(string name)
        {
        }

        /// <summary>
        /// One cell: numeric columns use mInt and string columns use mStr; the other slot keeps its
        /// default.
        /// </summary>
        private struct DbVal
        {
            public int mInt;
            public string mStr;
        }

        private sealed class DataConv
        {
            public static int StringToInt(string s)
            {
                try
                {
                    return int.Parse(s);
                }
                catch (Exception e)
                {
                    Debug.unityLogger.LogError("DB ERROR stringToInt", e.ToString());
                    return 0;
                }
            }

            public static long StringToLong(string s)
            {
                try
                {
                    return long.Parse(s);
                }
                catch (Exception e)
                {
                    Debug.unityLogger.LogError("DB ERROR stringToLong", e.ToString());
                    return 0;
                }
            }

            /// <summary>
            /// Puts the two bytes in the top half of an int and shifts right arithmetically to
            /// sign-extend: bytes FE FF give -2, where ByteToUShort gives 65534.
            /// </summary>
            public static int ByteToShort(byte[] data, int idx)
            {
                int ret = (((data[idx++] & 0xff) << 16) | ((data[idx++] & 0xff) << 24)) >> 16;
                return ret;
            }

            public static int ByteToUShort(byte[] data, int idx)
            {
                int ret = (data[idx++] & 0xff) | ((data[idx++] & 0xff) << 8);
                return ret;
            }

            /// <summary>
            /// Writes the low 16 bits of value, low byte first, and returns the index after them;
            /// higher bits are dropped.
            /// </summary>
            public static int ShortToByte(ref byte[] data, int idx, int value)
            {
                data[idx++] = (byte)(value & 0xff);
                data[idx++] = (byte)((value >> 8) & 0xff);
                return idx;
            }

            public static byte[] ShortToByte(int value)
            {
                byte[] work = new byte[2];

                int idx = 0;
                work[idx++] = (byte)(value & 0xff);
                work[idx++] = (byte)((value >> 8) & 0xff);
                return work;
            }

            public static int ByteToInt(byte[] data, int idx)
            {
                int ret = (data[idx++] & 0xff) | ((data[idx++] & 0xff) << 8) |
                ((data[idx++] & 0xff) << 16) | ((data[idx++] & 0xff) << 24);
                return ret;
            }

            public static int IntToByte(ref byte[] data, int idx, int value)
            {
                data[idx++] = (byte)(value & 0xff);
                data[idx++] = (byte)((value >> 8) & 0xff);
                data[idx++] = (byte)((value >> 16) & 0xff);
                data[idx++] = (byte)((value >> 24) & 0xff);
                return idx;
            }

            public static byte[] IntToByte(int value)
            {
                byte[] work = new byte[4];

                int idx = 0;
                work[idx++] = (byte)(value & 0xff);
                work[idx++] = (byte)((value >> 8) & 0xff);
                work[idx++] = (byte)((value >> 16) & 0xff);
                work[idx++] = (byte)((value >> 24) & 0xff);
                return work;
            }
        }

        /// <summary>
        /// Growable byte buffer used by GetData; the list is created on the first write, and close
        /// empties and drops it.
        /// </summary>
        private sealed class ByteArrayOutputStream
        {
            private List<byte> m_buff;
            public int Count { get { return m_buff.Count; } }

            public ByteArrayOutputStream()
            {
                m_buff = null;
            }

            public void close()
            {
                if (m_buff != null) { m_buff.Clear(); }
                m_buff = null;
            }

            public void write(byte b)
            {
                if (m_buff == null) { m_buff = new List<byte>(); }
                m_buff.Add(b);
            }

            /// <summary>
            /// e is an end index, not a length, so bytes s to e-1 are copied. GetData always passes
            /// 0 and the length, where the two agree.
            /// </summary>
            public void write(byte[] bs, int s, int e)
            {
                if (m_buff == null) { m_buff = new List<byte>(); }
                for (int i = s; i < e; i++)
                {
                    m_buff.Add(bs[i]);
                }
            }

            public byte[] toByteArray()
            {
                return m_buff.ToArray();
            }
        }
    }
}
