/*
 * One shop slot: a UnitData built from the shop table row's unit ID at the given level, with
 * unique ID 0, plus its price, sale flag and sold-out state. IsSoldOut starts false and SoldOut
 * only ever sets it.
 */
namespace Project.Data
{
    public sealed class ShopProductData
    {
        public UnitData UnitData
        {
            get;
            private set;
        }

        public bool IsSoldOut
        {
            get;
            private set;
        }

        public bool IsSale
        {
            get;
            private set;
        }

        public int Price
        {
            get;
            private set;
        }

        public ShopProductData(MasterShopUnitTable.Data unitData, int level, int price, bool isSale)
        {
            UnitData = new UnitData(unitData.UnitID, 0, level);
            Price = price;
            IsSale = isSale;
        }

        public void SoldOut()
        {
            IsSoldOut = true;
        }
    }
}
