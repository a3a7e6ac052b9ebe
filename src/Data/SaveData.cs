/*
 * Serializable root of all save data: a version number and four sections, system, game, config and
 * tutorial, each built in the constructor so none starts null.
 */
using Project.Define;

namespace Project.Data
{
	// 全ての Save Data の構造体.
	[System.Serializable]
	public sealed class SaveData
	{
		public int version			= 1;
		public SystemSaveData system;
		public GameSaveData game;
		public ConfigSaveData config;
		public TutorialSaveData tutorial;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public SaveData()
		{
			system = new SystemSaveData();
			game = new GameSaveData();
			config = new ConfigSaveData();
			tutorial = new TutorialSaveData();
		}
	}
}
