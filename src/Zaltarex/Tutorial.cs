namespace Zaltarex {
	/// <summary>A tutorial defines a gameplay curated to teach some gameplay mechanics.</summary>
	public enum Tutorial {	
		None
	}

	/// <summary>This enumeration defines the connection between <see cref="Zaltarex.Tutorial"/> instances.</summary>
	public enum TutorialChain {
		None
	}
}
