using UnityEngine;
using Framework;
using Project.Common;
using Project.Scene;

namespace Project.App.Common
{
    /// <summary>
    /// Contract for one-shot presentation events; callers call Play and then poll IsPlaying until
    /// it turns false.
    /// </summary>
    public interface IEvent
    {
        /// <summary>
        /// イベント再生中かどうかを返す
        /// </summary>
        bool IsPlaying { get; }

        /// <summary>
        /// イベントを再生させているルートのGameObjectを返す
        /// </summary>
        UnityEngine.GameObject RootObject { get; }

        /// <summary>
        /// 演出開始
        /// </summary>
        void Play();
    }
}
