using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts the stand-in player afresh, with its persistent-data folder in a new
    /// temporary folder.
    /// </summary>
    public abstract class StandInFixture : IDisposable
    {
        protected readonly string PersistentDataPath;
        /// <summary>The test's own Resources folder, once UseOwnResources points the player at it.</summary>
        protected readonly string ResourcesPath;
        private readonly string resourcesPath = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
        /// <summary>Whether Boot was asked to give each Config scene loaded its page rows.</summary>
        private static bool configRows;

        protected StandInFixture()
        {
            FrameLoop.Reset();
            this.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            this.ResourcesPath = Path.Combine(this.PersistentDataPath, "Resources");
            Directory.CreateDirectory(this.PersistentDataPath);
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", this.PersistentDataPath);
            configRows = false;
            SceneManager.sceneLoaded += ConfigContent;
        }

        public virtual void Dispose()
        {
            SceneManager.sceneLoaded -= ConfigContent;
            FrameLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", null);
            Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", this.resourcesPath);
            try { Directory.Delete(this.PersistentDataPath, true); } catch (IOException) { }
        }

        protected static string Errors => string.Join("\n", FrameLoop.Exceptions);

        /// <summary>Points GAME_RESOURCES_PATH at ResourcesPath, so tables can be added; with shipped, the shipped Resources are copied there first.</summary>
        protected void UseOwnResources(bool shipped = true)
        {
            if (shipped)
            {
                var source = Resources.RootPath;
                foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                    this.WriteResource(Path.GetRelativePath(source, file), File.ReadAllBytes(file));
            }
            Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", this.ResourcesPath);
        }

        protected void WriteResource(string path, byte[] bytes)
        {
            var full = Path.Combine(this.ResourcesPath, path);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllBytes(full, bytes);
        }

        /// <summary>Writes Resources/Db/name.bytes in Framework.Db's layout; each cell an int or a string column.</summary>
        protected void WriteTable(string name, params object[][] rows)
        {
            this.WriteResource("Db/" + name + ".bytes", Table(rows));
        }

        /// <summary>A table in Framework.Db's layout; each cell's type (int, short, byte or string) is its column's.</summary>
        protected static byte[] Table(params object[][] rows)
        {
            var bytes = new List<byte>();
            bytes.AddRange(BitConverter.GetBytes((short)rows[0].Length));
            bytes.AddRange(BitConverter.GetBytes((short)rows.Length));
            bytes.AddRange(rows[0].Select(c => (byte)(c is short ? 0 : c is byte ? 1 : c is string ? 2 : 3)));
            foreach (var row in rows)
                foreach (var cell in row)
                    if (cell is short v) bytes.AddRange(BitConverter.GetBytes(v));
                    else if (cell is byte b) bytes.Add(b);
                    else if (!(cell is string)) bytes.AddRange(BitConverter.GetBytes((int)cell));
            foreach (var row in rows)
                foreach (var cell in row)
                    if (cell is string s) bytes.AddRange(Encoding.UTF8.GetBytes(s).Append((byte)0));
            return bytes.ToArray();
        }

        protected void WriteTable(string name, params int[][] rows)
        {
            this.WriteTable(name, rows.Select(r => r.Cast<object>().ToArray()).ToArray());
        }

        protected static object Field(object target, string name)
        {
            return FieldOf(target, name).GetValue(target);
        }

        /// <summary>Sets a serialized field as the scene or prefab file would.</summary>
        protected static void Serialize(object target, string name, object value)
        {
            FieldOf(target, name).SetValue(target, value);
        }

        /// <summary>The target's field of that name, declared by its class or a class it derives from.</summary>
        private static FieldInfo FieldOf(object target, string name)
        {
            var type = target.GetType();
            FieldInfo field;
            while ((field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) == null) type = type.BaseType;
            return field;
        }

        /// <summary>
        /// Runs the game's own transition to the scene. With the Config rows given at Boot, it runs until the scene is
        /// faded in and takes input. Without them it stops at ConfigScene.OnApply (the Config scene's list items are
        /// scene content, see README), after every scene's OnPreLoad and OnSetup but before OnStart, so the test turns
        /// input on as OnStart would.
        /// </summary>
        protected static T Enter<T>(Framework.BaseScene.SceneID id) where T : Framework.BaseScene
        {
            FrameLoop.Exceptions.Clear();
            Framework.SceneManager.I.TransitionScene(id);
            if (configRows) return (T)Taking(id);
            Assert.True(FrameLoop.RunUntil(() => FrameLoop.Exceptions.Any(), 600));
            Assert.All(FrameLoop.Exceptions, e => Assert.Contains("ConfigScene.OnApply", e.StackTrace));
            FrameLoop.Exceptions.Clear();
            return Framework.SceneManager.I.Get<T>();
        }

        /// <summary>Runs until the scene is loaded, faded in and its input controller out of its None state.</summary>
        protected static Framework.BaseScene Taking(Framework.BaseScene.SceneID id)
        {
            var scene = (Framework.BaseScene)null;
            Assert.True(FrameLoop.RunUntil(() => (scene = Framework.SceneManager.I.Get(id)) != null && InputState(scene) != "None"
                && TransitionEnded, 600), id + "\n" + Errors);
            return scene;
        }

        /// <summary>Whether the scene transition's single-colour cover has faded away.</summary>
        protected static bool TransitionEnded => !Framework.SceneManager.I.Get<Project.Scene.TransitionScene>().SingleColorTransition.IsActive;

        /// <summary>Whether the scene's setup has finished.</summary>
        protected static bool IsSetUp(Framework.BaseScene scene)
        {
            return (bool)typeof(Framework.BaseScene).GetField("isCompleteSetUp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scene);
        }

        /// <summary>The Dialog scene's manager is scene content: made here as its prefab, with each named dialog's two button texts.</summary>
        protected static Project.Common.DialogManager MakeDialogManager(params string[] dialogFields)
        {
            var manager = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("DialogManager")).GetComponent<Project.Common.DialogManager>();
            foreach (var dialogField in dialogFields)
                Serialize(Field(manager, dialogField), "buttonTextList", new[] { new GameObject().AddComponent<UnityEngine.UI.Text>(), new GameObject().AddComponent<UnityEngine.UI.Text>() });
            return manager;
        }

        protected static string InputState(Framework.BaseScene scene)
        {
            return Field(Field(scene, "input"), "state").ToString();
        }

        /// <summary>
        /// The start as the player runs it, up to the Title; its preload puts the save back into the cache within a second.
        /// With configRows each Config scene loaded gets its page rows, so transitions run on to the scenes' start, and
        /// the Title's own transition is waited for.
        /// </summary>
        protected static void Boot(bool configRows = false)
        {
            StandInFixture.configRows = configRows;
            FrameLoop.RunInitializers(typeof(Framework.ProjectInitializer).Assembly);
            bool reached = FrameLoop.RunUntil(() => SceneManager.GetSceneByName("Title").isLoaded && !SceneManager.GetSceneByName("Splash").isLoaded, 1200);
            Assert.True(reached, Errors + " scenes: " + string.Join(",", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name)) + " frame " + Time.frameCount);
            if (configRows) Assert.True(FrameLoop.RunUntil(() => TransitionEnded, 600), Errors);
            FrameLoop.RunUntil(null, 60);
        }

        /// <summary>
        /// What the Config scene file and the guide page prefab hold, given to each Config scene loaded before its setup:
        /// the help list item carries its button, the guide page a text for its line; with configRows, the pages' rows
        /// (seven system, four sound, two a character's voice), each a button (ids from 1) and a list item.
        /// </summary>
        private static void ConfigContent(Scene scene, LoadSceneMode mode)
        {
            if (scene.name != "Config") return;
            var main = Framework.SceneManager.I.Get<Project.Scene.ConfigScene>().MainView;
            if (configRows)
            {
                var system = main.SystemView;
                Serialize(system, "itemList", Rows(system, Field(system, "buttonGroup"), 7, (Project.UI.SelectableButton)Field(system, "laungaugeButton"), (Project.UI.SelectableButton)Field(system, "windowModeButton")));
                var sound = main.SoundView;
                Serialize(sound, "itemList", Rows(sound, Field(sound, "buttonGroup"), 4).ToList());
                var voice = (Project.UI.ConfigCharaVoiceListItem)Field(sound, "charaVoicePrefab");
                Serialize(voice, "buttonList", new[] { new GameObject("Adv").AddComponent<Project.UI.SelectableButton>(), new GameObject("Sys").AddComponent<Project.UI.SelectableButton>() });
                foreach (var b in voice.ButtonList) b.transform.SetParent(voice.transform);
                Serialize(voice, "itemList", new[] { Child<Project.UI.ConfigListItem>(voice), Child<Project.UI.ConfigListItem>(voice) });
            }
            var help = main.HelpView;
            ((Component)Field(help, "listItemPrefab")).gameObject.AddComponent<Project.UI.SelectableButton>();
            var page = ((GameObject)Resources.Load("Config/ConfigGuidePageView")).GetComponent<Project.UI.ConfigGuidePageView>();
            if (((Array)Field(page, "guideTextList")).Length > 0) return;
            var line = new GameObject("Line").AddComponent<UnityEngine.UI.Text>();
            line.transform.SetParent(page.transform);
            Serialize(page, "guideTextList", new[] { line });
        }

        /// <summary>A prefab of the game's class T, made under parent.</summary>
        private static T Child<T>(Component parent) where T : Component
        {
            return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(typeof(T).Name), parent.transform).GetComponent<T>();
        }

        /// <summary>A Config page's rows: a button (ids from 1; the last ones those given) and a list item per row.</summary>
        private static Project.UI.ConfigListItem[] Rows(Component view, object buttonGroup, int count, params Project.UI.SelectableButton[] given)
        {
            var buttons = (List<Project.UI.SelectableButton>)Field(buttonGroup, "buttonList");
            for (int i = 0; i < count; i++)
            {
                var button = i < count - given.Length ? new GameObject("Button").AddComponent<Project.UI.SelectableButton>() : given[i - (count - given.Length)];
                button.transform.SetParent(view.transform);
                button.id = i + 1;
                buttons.Add(button);
            }
            return Enumerable.Range(0, count).Select(_ => Child<Project.UI.ConfigListItem>(view)).ToArray();
        }
    }
}
