/*
 * Rewarded-video request for coins, and the success message it yields. Response builds a new
 * CoinsRewardedVideoSuccessMessage with the same amount each time it is read.
 */
using UnityEngine;

namespace Zaltarex.Advertising
{
	public class RequestCoinsRewardedVideoMessage : RequestShowRewardedVideoForRewardMessage
	{
		readonly int coinsAmount;

		public RequestCoinsRewardedVideoMessage(int coinsAmount, string placement) : base(placement)
		{
			this.coinsAmount = coinsAmount;
		}

		public int CoinsAmount {get{ return coinsAmount; }}
		public override object Response { get
		{
			return new CoinsRewardedVideoSuccessMessage(coinsAmount);
		} }
	}

	/// <summary>
	/// Carries only the coin amount from the request that produced it.
	/// </summary>
	public class CoinsRewardedVideoSuccessMessage
	{
		readonly int coinsAmount;

		public CoinsRewardedVideoSuccessMessage(int coinsAmount){
			this.coinsAmount = coinsAmount;
		}

		public int CoinsAmount { get{ return coinsAmount;} }
	}
}
