namespace Zaltarex.UI {

	/// <summary>This interface defines the basic contract for views that would use
	/// the <see cref="UIController"/> as their draw mechanism.</summary>
	public interface IUIView {

		/// <summary>This routine is called right after the <see cref="UIController"/> constructs it, hence
		/// having a valid references to everything that it needs to know about (just like in <value>Awake()</value> in
		/// Unity-like philosophy).</summary>
		void OneTimeInitialization ();

		/// <summary>This routine is optionally called from the <see cref="UIController"/> in relation to
		/// external triggers.</summary>
		/// <param name="message">Visual requests coming from models.</param>
		void Draw (object message);
	}
}
