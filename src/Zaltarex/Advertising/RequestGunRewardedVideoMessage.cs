/*
 * Rewarded-video request for a gun, and its success message. Response wraps the stored object in a
 * new GunRewardedVideoSuccessMessage each time it is read.
 */
using UnityEngine;
using Product;

namespace Zaltarex.Advertising
{
	public class RequestGunRewardedVideoMessage : RequestShowRewardedVideoForRewardMessage
	{
		readonly UnityEngine.Object gunModel;

		public RequestGunRewardedVideoMessage(UnityEngine.Object gunModel, string placement) : base(placement)
		{
			this.gunModel = gunModel;
		}

		public UnityEngine.Object GunModel {get{ return gunModel; }}
		public override object Response { get
		{
			return new GunRewardedVideoSuccessMessage(gunModel);
		} }
	}

	public class GunRewardedVideoSuccessMessage
	{
		readonly IItemModel gunModel;

		public GunRewardedVideoSuccessMessage(UnityEngine.Object gunModel){
			// The object is cast to IItemModel here, so one that does not implement the interface
			// leaves GunModel null.
			this.gunModel = gunModel as IItemModel;
		}

		public IItemModel GunModel { get{ return gunModel;} }
	}
}
