using System.Collections.Generic;

namespace Zaltarex.UI {
	/// <summary>Classes which implement this interface would be 'scripts' initialized externally -
	/// preferably from the menus configuration and logic scripts.</summary>
	public interface IUIScript {
		
		/// <summary>This routine is called from script's configuration at a moment defined by the caller.</summary>
		/// <param name="parameters">Initialization parameters coming from the script's declaration.</param>
		void Init (Dictionary<string, string> parameters);

	}
}
