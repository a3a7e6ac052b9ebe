/*
 * Shows the punishment scene, then the extra album on the next call. step rises after every call,
 * so later calls match no case.
 */
using Project.Data;
using Project.Scene;

namespace Project.Common
{
	public class ExtraPunishmentFlow : BaseGameFlow
	{
		/// <summary>
		/// フローを実行する
		/// </summary>
		public override void ExecFlow()
		{
			switch (this.step)
			{
				case 0:
				{
					// 罰演出へ
					this.TransitionScene(Framework.BaseScene.SceneID.Punishment);

					break;
				}
				case 1:
				{
					// おまけ罰一覧へ
					this.TransitionScene(Framework.BaseScene.SceneID.ExtraAlbum);
					
					break;
				}
			}
			
			this.step++;
		}
	}
}
