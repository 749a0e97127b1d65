/*
 * Merges the listed skins into one skin, skipping names the skeleton data lacks. It then applies
 * that skin, resets to the setup pose and reapplies the current animation state so the reset does
 * not leave the skeleton posed blank.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity.Modules.AttachmentTools;


namespace Spine.Unity.Examples {
	public class CombinedSkin : MonoBehaviour {
		[SpineSkin()] public List<string> skinsToCombine;

		Skin combinedSkin;

		void Start () {
			var c = GetComponent<ISkeletonComponent>();
			if (c == null) return;

			var skeleton = c.Skeleton;
			if (skeleton == null) return;

			// The skin object is reused and cleared, so no entries accumulate from an earlier
			// call.
			combinedSkin = combinedSkin ?? new Skin("combined");
			combinedSkin.Clear();
			foreach (var skinName in skinsToCombine) {
				var skin = skeleton.Data.FindSkin(skinName);
				if (skin != null) combinedSkin.Append(skin);
			}

			skeleton.SetSkin(combinedSkin);
			skeleton.SetToSetupPose();

			var ac = c as IAnimationStateComponent;
			if (ac != null) {
				ac.AnimationState.Apply(skeleton);
			}
		}
	}

}
