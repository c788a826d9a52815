/*
 * Draws only when the comics' failed-to-load state equals showIfComicsFailedToLoad, besides the
 * base checks.
 */
namespace Zaltarex.Engagement.Comics.UI {
  public class ShowIfComicsFailedToLoad : ComicsDrawable {
    public bool showIfComicsFailedToLoad;

    public override bool ShouldDraw() {
      var failed = ComicsManager.Instance.IsComicsFailedToLoad(comicsId);
      return base.ShouldDraw() && failed == showIfComicsFailedToLoad;
    }
  }
}
