/*
 * Draws only when the comics' loading state equals showIfComicsIsLoading, besides the base checks.
 */
namespace Zaltarex.Engagement.Comics.UI {
	public class ShowIfComicsIsLoading : ComicsDrawable {
    public bool showIfComicsIsLoading;

    public override bool ShouldDraw() {
      var loading = ComicsManager.Instance.IsComicsLoading(comicsId);
      return base.ShouldDraw() && loading == showIfComicsIsLoading;
    }
  }
}
