// Stand-in for the Spine runtime's SkeletonAnimation and AnimationState: keeps the skin and animation names.
namespace Spine
{
    public class AnimationState
    {
        public string animationName;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            this.animationName = animationName;
        }
    }
}

namespace Spine.Unity
{
    public class SpineAnimationAttribute : System.Attribute
    {
    }

    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public string initialSkinName = "";
        private Spine.AnimationState state = new Spine.AnimationState();

        public Spine.AnimationState AnimationState
        {
            get { return state; }
        }

        public void Initialize(bool overwrite)
        {
            if (overwrite)
                state = new Spine.AnimationState();
        }
    }
}
