// Stand-in for Spine's Unity runtime (namespace Spine.Unity): SkeletonDataAsset, SkeletonRenderer and SkeletonAnimation,
// which holds its AnimationState; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    // A blank asset holds skeleton data with no animations.
    public class SkeletonDataAsset : UnityEngine.Object
    {
        private readonly SkeletonData skeletonData = new SkeletonData();

        public SkeletonData GetSkeletonData(bool quiet) => skeletonData;
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        // A blank asset when the scene gave none.
        public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();

        [NonSerialized] private Skeleton skeleton;

        public Dictionary<Material, Material> CustomMaterialOverride { get; } = new Dictionary<Material, Material>();

        public Skeleton Skeleton => skeleton ??= new Skeleton();
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;

        [NonSerialized] private Spine.AnimationState animationState;

        // Made from the data asset on first use.
        public Spine.AnimationState state => animationState ??= new Spine.AnimationState(skeletonDataAsset.GetSkeletonData(false));

        public Spine.AnimationState AnimationState => state;
    }
}
