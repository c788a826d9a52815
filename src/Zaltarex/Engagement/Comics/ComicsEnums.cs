namespace Zaltarex.Engagement.Comics {
	public enum ComicsAnimationState { 

		NotStarted, 	// Also valid for starting from the beginning
		Started, 		// Valid to resume from this, don't need to go back to start.
		Done			// This one is after removing the comics invalidating it

		// needed_nav == (NotStarted) -> (Started) -> complete -> (Done) -> ?destroyComics? -> (NotStarted)
		//					|--------------skip/over ---> destroy -^
	}

	// State for all the families of comics existing at the same time on screen
	public enum ComicsState {
		NotLoaded,	// show loading and start loading sequence
		Loading,	// show loading and continue waiting or quit in a while if necessary
		Loaded,		// stop artificially placed loading
		/// <summary>
		/// FailedToLoad (3) sits between Loaded (2) and Playing (4), so the numeric order is not
		/// the load sequence. Compare states with == rather than &lt; or &gt;.
		/// </summary>
		FailedToLoad,
		Playing,	// Comics currently in use
	} // IComicsModel.ComicsState

}
