// Stand-in for Spine-Unity's Spine.Unity.UpdateBonesDelegate: the callback after a skeleton update.
namespace Spine.Unity {

	public delegate void UpdateBonesDelegate(ISkeletonAnimation animatedSkeletonComponent);
}
