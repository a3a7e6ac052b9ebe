/*
 * Exercises the framework pieces the game builds on: a table store read from rows of typed
 * columns, the save cipher, and asynchronous scene loading driven by the fixture's frame loop. The
 * Db test reads, searches, sorts and edits one table, then reloads its serialized data to check
 * the round trip.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FrameworkTests : StandInFixture
    {
        /// <summary>A row of an int, a short, a byte and a string column.</summary>
        private static object[] Row(int id, short value, byte flag, string name) { return new object[] { id, value, flag, name }; }

        [Fact]
        public void DbReadsTheLayoutSearchesSortsAndWritesItBack()
        {
            var db = new Framework.Db(Table(Row(10, -2, 200, "alpha"), Row(30, 7, 1, ""), Row(20, 5, 0, "gamma")));

            Assert.Equal(3, db.Count);
            Assert.Equal(-2, db.GetInt(0, 1));
            Assert.Equal(200, db.GetInt(0, 2));
            Assert.Equal("alpha", db.GetStr(0, 3));
            Assert.Equal("", db.GetStr(1, 3));
            Assert.Equal(20, db.GetInt(5, 0)); // row 5 wraps to row 2
            // A search in column 0 from row 0 for the value 20 returns its row index, 2; the
            // empty-name search below returns -1 although row 1 holds an empty name.
            Assert.Equal(2, db.StrInt(0, 0, 20));
            Assert.Equal(-1, db.StrStr(0, 3, ""));
            Assert.Equal(2, db.StrStr(0, 3, "gamma"));
            Assert.Equal(2, db.GetInt(2, 4)); // the OID column holds the load position

            // Sorting rows 0 to Count by column 0 moves gamma from row 2 to row 1, carrying its
            // other columns with it.
            db.sortSub(0, db.Count, 0, 1);
            Assert.Equal(new[] { 10, 20, 30 }, new[] { db.GetInt(0, 0), db.GetInt(1, 0), db.GetInt(2, 0) });
            Assert.Equal("gamma", db.GetStr(1, 3));

            Assert.True(db.SetStr(0, 3, "delta"));
            Assert.False(db.SetStr(0, 0, "not a string column"));
            // The reload numbers the OID column in the sorted order, so gamma, now row 1, holds 1
            // where it held 2 before.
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
        public void SaveCipherDecryptsToBytesAndRefusesATruncatedText()
        {
            const string save = "{\"language\":\"日本語\",\"money\":1200}";
            var cipher = Project.Common.AESCryption.Encrypt(save);

            Assert.Equal(Encoding.UTF8.GetBytes(save), Project.Common.AESCryption.DecryptToBytes(cipher));
            // Cutting the ciphertext to its first 24 characters must raise a cryptographic error
            // rather than return partial text.
            Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => Project.Common.AESCryption.Decrypt(cipher.Substring(0, 24)));
        }

        [Fact]
        public void SceneManagerCoroutineWaitsTheNextFrameForASceneThatIsNotThere()
        {
            var manager = new GameObject("SceneManager").AddComponent<Framework.SceneManager>();
            bool done = false;
            manager.StartCoroutine(Wait(manager.AddSceneAsync("NoSuchScene"), () => done = true));

            Assert.False(done);
            // One frame is enough for the load of a scene that does not exist to finish without
            // the scene being loaded.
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
