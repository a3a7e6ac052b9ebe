using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Project.App.Adventure;
using Project.Common;
using UnityEngine;
using Xunit;
using Command = Project.Data.AdventureScriptData.Command;

namespace Game.Tests
{
    /// <summary>Runtime gaps on the story side (adventure, flows), each through the game's own classes.</summary>
    public class StorySideGapTests : StandInFixture
    {
        private const int PortraitRid = 400;

        private readonly string resources;

        public StorySideGapTests()
        {
            this.resources = Path.Combine(this.PersistentDataPath, "Resources");
            Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", this.resources);
        }

        /// <summary>A table in Framework.Db's layout; each cell an int or a string column.</summary>
        private void WriteTable(string name, params object[][] rows)
        {
            var bytes = new List<byte> { (byte)rows[0].Length, 0, (byte)rows.Length, 0 };
            foreach (var cell in rows[0]) bytes.Add((byte)(cell is string ? 2 : 3));
            foreach (var row in rows)
                foreach (var cell in row)
                    if (!(cell is string)) bytes.AddRange(BitConverter.GetBytes((int)cell));
            foreach (var row in rows)
                foreach (var cell in row)
                    if (cell is string s) { bytes.AddRange(Encoding.UTF8.GetBytes(s)); bytes.Add(0); }
            var full = Path.Combine(this.resources, "Db/" + name + ".bytes");
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllBytes(full, bytes.ToArray());
        }

        private static object[] Row(Command command, int character = 0, int def1 = 0, int def2 = 0)
        {
            return new object[] { (int)command, 1, character, def1, def2, 0, "", 0, 0, 0, "", "", "", "" };
        }

        /// <summary>The managers as EntryPointScene makes them and the adventure part as AdventureScene holds it, with the script's assets loaded as AdventureScene.OnLoad loads them.</summary>
        private (AdventureManager, ScriptManager) StartScript(params object[][] rows)
        {
            this.WriteTable("db_mst_resource_local_asset", new object[] { 1, "Adventure/" });
            this.WriteTable("db_mst_resource_catalog", new object[] { PortraitRid, 1, "CharacterPortrait", 1, 0 });
            this.WriteTable("db_mst_adventure_sound", new object[] { 1, 0 });
            this.WriteTable("db_mst_adventure_still", new object[] { 1, 0, 1 });
            this.WriteTable("db_mst_adventure_transition", new object[] { 1, 0, 0 });
            this.WriteTable("db_mst_adventure_character", new object[] { 1, 1, 0, 0, PortraitRid, 0, 0 });
            this.WriteTable("adv_test", rows);

            new GameObject().AddComponent<DataManager>();
            new GameObject().AddComponent<AssetLoader>();
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("System/SoundManager"));
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("System/TextManager"));
            DataManager.I.LoadResourceMasterData();
            DataManager.I.MasterAdventureCharacter.Load();
            DataManager.I.MasterAdventureSound.Load();
            DataManager.I.MasterAdventureStill.Load();
            DataManager.I.MasterAdventureTransition.Load();

            var adv = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("AdventureManager")).GetComponent<AdventureManager>();
            var script = adv.gameObject.AddComponent<ScriptManager>();
            typeof(ScriptManager).GetField("advManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, adv);
            adv.Init();
            adv.Setup();
            script.LoadScript("adv_test");
            foreach (var rid in script.GetResourceIDList()) AssetLoader.I.LoadAsset(rid);
            Assert.True(FrameLoop.RunUntil(() => !AssetLoader.I.IsLoading, 10));
            return (adv, script);
        }

        [Fact]
        public void APortraitFirstShownWithoutWaitingIsLoadedWithTheScript()
        {
            var (adv, script) = this.StartScript(
                Row(Command.CharacterPortraitNoWait, character: 1, def2: 50),
                Row(Command.End));

            script.ExecScript();

            Assert.True(script.IsEnd);
            Assert.NotNull(adv.CharacterManager.GetCharacterPortrait(1));
        }
    }
}
