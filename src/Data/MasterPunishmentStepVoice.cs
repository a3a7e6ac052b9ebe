/*
 * Step voice table keyed by punishment voice ID and step type, loaded from a database into a list.
 * Each row packs three step voice IDs, from columns 2 to 4, into an array.
 */
using Project.Define;
using Project.Utility;
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
	public sealed class MasterPunishmentStepVoice
	{
		/// <summary>
		/// Values come from column 1 as plain ints; None is 0 and the rest follow as 1 to 6 in
		/// declaration order, so reordering members changes which rows they match.
		/// </summary>
		public enum StepType
		{
			None = 0,
			Sigh,
			FreeTap,
			Idle,
			VeryLike,
			Like,
			Dislike,
		}

		public void Load()
		{
			// DB 読み込み.
			var db = new Framework.Db("Db/db_mst_punishment_step_voice");

			for (int i = 0; i < db.Count; i++)
			{
				Data data = new Data(
					punishmentVoiceID:	db.GetInt(i, 0),
					stepType:			(StepType)db.GetInt(i, 1),
					stepVoiceID:		new int[] { db.GetInt(i, 2), db.GetInt(i, 3), db.GetInt(i, 4) }
					);

				dataList.Add(data);
			}

			db.Release();
		}

		/// <summary>
		/// Returns every row for that ID, an empty list when none match.
		/// </summary>
		public List<Data> Get(int punishmentVoiceId)
		{
			return dataList.FindAll(x => x.PunishmentVoiceID == punishmentVoiceId);
		}

		public Data Get(int punishmentVoiceId, StepType stepType)
		{
			// First row with both the ID and the step type, or null.
			return dataList.Find(x => x.PunishmentVoiceID == punishmentVoiceId && x.StepType == stepType);
		}

		public sealed class Data
		{
			public int PunishmentVoiceID
			{
				get; private set;
			}

			public StepType StepType
			{
				get; private set;
			}

			public int[] StepVoiceID
			{
				get; private set;
			}

			public Data(
				int punishmentVoiceID, StepType stepType, int[] stepVoiceID
				)
			{
				PunishmentVoiceID = punishmentVoiceID;
				StepType = stepType;
				StepVoiceID = stepVoiceID;
			}
	    }

		private List<Data> dataList = new List<Data>();
	}
}
