/*
 * A punishment item identified by ID that starts unused; Use marks it used, and nothing here
 * resets it.
 */
namespace Project.Data
{
    public sealed class PunishmentItemData
    {
        public int ID
        {
            get;
            private set;
        }

        public bool IsUsed
        {
            get;
            private set;
        }

        public PunishmentItemData(int id)
        {
            ID = id;
            IsUsed = false;
        }

        public void Use()
        {
            IsUsed = true;
        }
    }
}
