using Zaltarex.UI;

namespace Zaltarex.InAppPurchase {
	/// <summary>This is a model interface which defines the contract for an IAP.</summary>
	public interface IIAPModel : IModel {

		string GetIapId ();
		float GetDiscountFactor ();
		float GetDefaultPriceInUSD ();

		bool IsConsumable ();
		bool IsOwned ();
	}
}
