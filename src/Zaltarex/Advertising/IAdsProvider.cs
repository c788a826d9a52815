namespace Zaltarex.Advertising {
	/// <summary>Types of ads providers which implement this interface are expected to
	/// provide only one mechanism for serving ads.
	/// There is a composite <see cref="IAdsProvider"/> for aggregating and providing multiple options
	/// for ads serving.
	/// </summary>
	public interface IAdsProvider {

		/// <summary>Use this routine to initialize the ads provider.
		/// This might also prefetch the first ad needed for the game.</summary>
		void Init();

		void RegisterEvents();

		void UnregisterEvents();

		/// <summary>
		/// isPaused is true when the application pauses and false when it resumes.
		/// </summary>
		void OnApplicationPause(bool isPaused);

	} // interface IAdsProvider

	public interface IStaticAdsProvider : IAdsProvider {

		bool ClickClosesStaticAd { get; }

		void InitStaticAds();

		/// <summary>
		/// One placement string identifies the same static ad across Load, CanShow, Show and
		/// Destroy.
		/// </summary>
		void LoadStaticAd(string placement);

		bool CanShowStaticAd(string placement);

		void ShowStaticAd(string placement);

		void DestroyStaticAd(string placement);

	}

	public interface IRewardedVideoAdsProvider : IAdsProvider {

		void InitRewardedVideo();

		void LoadRewardedVideo();

		bool CanShowRewardedVideo(string placement);

		/// <summary>Invokes the dispatching of a message of type <see cref="RewardedVideoAdsCompleted"/>
		/// if the reward should be awarded or of type <see cref="RewardedVideoAdsNotCompleted"/>
		/// if the video ads was skipped or was not available or some other kind of issue happened.</summary>
		void ShowRewardedVideo(string placement);

	} // interface IRewardedVideoAdsProvider

	public interface IBannerAdsProvider : IAdsProvider {

		void InitBannerAds();

		bool CanShowBanner(string placement);

		void ShowBanner(string placement, bool atTopOfScreen);

		void HideBanner();

		void RestoreHiddenBanner();

		void DestroyBanner();

	} // interface IBannerAdsProvider

	public interface IOfferWallProvider : IAdsProvider {

		void InitOfferWall();

		bool CanShowOfferWall();

		/// <summary>
		/// For calls made through this interface the compiler supplies this null default, whatever
		/// an implementation declares. Implementations must therefore accept a null placement.
		/// </summary>
		void ShowOfferWall(string placement = null);

	} // interface IOfferWallProvider
}
