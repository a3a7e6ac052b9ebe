using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FrameworkTests : StandInFixture
    {
        /// <summary>A table in Framework.Db's layout: an int, a short, a byte and a string column.</summary>
        internal static byte[] Table(params (int id, int value, int flag, string name)[] rows)
        {
            var bytes = new List<byte> { 4, 0, (byte)rows.Length, 0, 3, 0, 1, 2 };
            foreach (var row in rows)
            {
                bytes.AddRange(System.BitConverter.GetBytes(row.id));
                bytes.AddRange(System.BitConverter.GetBytes((short)row.value));
                bytes.Add((byte)row.flag);
            }
            foreach (var row in rows)
            {
                bytes.AddRange(Encoding.UTF8.GetBytes(row.name));
                bytes.Add(0);
            }
            return bytes.ToArray();
        }

        [Fact]
        public void DbReadsTheLayoutSearchesSortsAndWritesItBack()
        {
            var db = new Framework.Db(Table((10, -2, 200, "alpha"), (30, 7, 1, ""), (20, 5, 0, "gamma")));

            Assert.Equal(3, db.Count);
            Assert.Equal(-2, db.GetInt(0, 1));
            Assert.Equal(200, db.GetInt(0, 2));
            Assert.Equal("alpha", db.GetStr(0, 3));
            Assert.Equal("", db.GetStr(1, 3));
            Assert.Equal(20, db.GetInt(5, 0)); // row 5 wraps to row 2
            Assert.Equal(2, db.StrInt(0, 0, 20));
            Assert.Equal(-1, db.StrStr(0, 3, ""));
            Assert.Equal(2, db.StrStr(0, 3, "gamma"));
            Assert.Equal(2, db.GetInt(2, 4)); // the OID column holds the load position

            db.sortSub(0, db.Count, 0, 1);
            Assert.Equal(new[] { 10, 20, 30 }, new[] { db.GetInt(0, 0), db.GetInt(1, 0), db.GetInt(2, 0) });
            Assert.Equal("gamma", db.GetStr(1, 3));

            Assert.True(db.SetStr(0, 3, "delta"));
            Assert.False(db.SetStr(0, 0, "not a string column"));
            var reloaded = new Framework.Db(db.GetData());
            Assert.Equal(3, reloaded.Count);
            Assert.Equal("delta", reloaded.GetStr(0, 3));
            Assert.Equal(30, reloaded.GetInt(2, 0));
            Assert.Equal(1, reloaded.GetInt(1, 4)); // renumbered on reload
        }

        [Fact]
        public void DbFromAMissingResourceStaysEmpty()
        {
            var db = new Framework.Db("Db/NoSuchTable");
            Assert.Equal(0, db.Count);
            Assert.Null(db.GetData());
        }

        [Fact]
        public void SaveCipherRoundTripsAndHidesThePlainText()
        {
            const string save = "{\"language\":\"日本語\",\"money\":1200}";
            var cipher = Project.Common.AESCryption.Encrypt(save);

            Assert.DoesNotContain("money", cipher);
            Assert.Equal(save, Project.Common.AESCryption.Decrypt(cipher));
            Assert.Equal(Encoding.UTF8.GetBytes(save), Project.Common.AESCryption.DecryptToBytes(cipher));
            Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => Project.Common.AESCryption.Decrypt(cipher.Substring(0, 24)));
        }

        [Fact]
        public void SceneManagerCoroutineWaitsTheNextFrameForASceneThatIsNotThere()
        {
            var manager = new GameObject("SceneManager").AddComponent<Framework.SceneManager>();
            bool done = false;
            manager.StartCoroutine(Wait(manager.AddSceneAsync("NoSuchScene"), () => done = true));

            Assert.False(done);
            FrameLoop.Step();
            Assert.True(done);
            Assert.False(manager.IsLoaded("NoSuchScene"));
            Assert.Same(manager, Framework.SingletonMonoBehaviour<Framework.SceneManager>.I);
        }

        private static IEnumerator Wait(IEnumerator routine, System.Action then)
        {
            yield return routine;
            then();
        }
    }
}
