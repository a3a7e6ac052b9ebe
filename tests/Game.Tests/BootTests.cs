/*
 * Boots the game as a player would and checks what the start leaves in DataManager and the sound
 * mixers. A first start stores the UI culture's language in the save, and a later start applies
 * the saved language and volumes. The second test resets FrameLoop before booting again.
 */
using System.Globalization;
using System.Linq;
using Project.Common;
using Project.Define;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start as the player runs it: ProjectInitializer, EntryPoint, Splash, Title.</summary>
    public class BootTests : StandInFixture
    {
        /// <summary>
        /// Single throws unless exactly one mixer object has this name.
        /// </summary>
        private static float MixerVolume(string name)
        {
            return Object.FindObjectsOfType<Framework.SoundMixer>().Single(m => m.name == name).GetVolume();
        }

        [Fact]
        public void FirstStartReachesTitleAndSavesTheSystemLanguage()
        {
            var culture = CultureInfo.CurrentUICulture;
            // A ja-JP culture should come out as Ja; the finally block restores the culture even
            // if Boot throws.
            CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
            try
            {
                Boot();
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
            }

            var data = Framework.SingletonMonoBehaviour<DataManager>.I;
            Assert.Equal(GameConfig.LanguageType.Ja, data.Cache.Config.System.LanguageType);
            // Setting En in memory and then reloading proves that Ja was written to the save.
            data.Cache.Config.System.SetLaunguageType(GameConfig.LanguageType.En);
            Assert.True(data.LoadSaveData());
            Assert.Equal(GameConfig.LanguageType.Ja, data.Cache.Config.System.LanguageType);
        }

        [Fact]
        public void AStartWithASaveAppliesItsLanguageAndVolumes()
        {
            Boot();
            var config = Framework.SingletonMonoBehaviour<DataManager>.I.Cache.Config;
            config.System.SetLaunguageType(GameConfig.LanguageType.Zh_TW);
            config.Sound.SetBgmVolume(30);
            config.Sound.SetSeVolume(0);
            Framework.SingletonMonoBehaviour<DataManager>.I.SaveConfigData();

            FrameLoop.Reset();
            Boot();

            config = Framework.SingletonMonoBehaviour<DataManager>.I.Cache.Config;
            Assert.Equal(GameConfig.LanguageType.Zh_TW, config.System.LanguageType);
            // A saved BGM volume of 30 reaches the mixer as 30 / 100 = 0.3, checked to three
            // decimals.
            Assert.Equal(0.3f, MixerVolume("bgmMixer"), 3);
            Assert.Equal(0f, MixerVolume("seMixer"));
            Assert.Equal(config.Sound.MasterVolumeRate, MixerVolume("masterMixer"));
        }
    }
}
