/*
 * Draws only when the comics' loaded state equals showIfComicsIsLoaded, besides the base checks.
 */
namespace Zaltarex.Engagement.Comics.UI {
  public class ShowIfComicsIsLoaded : ComicsDrawable {
		public bool showIfComicsIsLoaded;

    public override bool ShouldDraw() {
      var loaded = ComicsManager.Instance.IsComicsLoaded(comicsId);
      return base.ShouldDraw() && loaded == showIfComicsIsLoaded;
    }
  }
}
