namespace Project.UI
{
    /// <summary>
    /// ショップのページのタッチブロック
    /// </summary>
    public sealed class ShopPageTouchBlockView : BaseAnimationView<int>
    {
        // 処理を持たない
    }
}
