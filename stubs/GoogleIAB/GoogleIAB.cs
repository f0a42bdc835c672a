// Stand-in for the GoogleIAB billing plug-in: answers every purchase unpaid through purchaseFailedEvent; a test alone may set AnswerPaid to answer paid through purchaseSucceededEvent.
public class GoogleIAB
{
	// Only a test sets this: then every purchase is answered paid.
	public static bool AnswerPaid = false;

	// Raised with the product id of a paid purchase.
	public static event System.Action<string> purchaseSucceededEvent;
	// Raised with the failure's reason when a purchase is not paid.
	public static event System.Action<string> purchaseFailedEvent;

	public static void init(string publicKey)
	{
		UnityEngine.Debug.Log("Billing: init");
	}

	public static void queryInventory(string[] skus)
	{
		UnityEngine.Debug.Log("Billing: inventory of " + skus.Length + " products");
	}

	public static void consumeProduct(string sku)
	{
		UnityEngine.Debug.Log("Billing: consume " + sku);
	}

	public static void purchaseProduct(string sku)
	{
		if(AnswerPaid) {
			UnityEngine.Debug.Log("Billing: purchase of " + sku + " paid");
			if(purchaseSucceededEvent != null)
				purchaseSucceededEvent(sku);
		} else {
			UnityEngine.Debug.Log("Billing: purchase of " + sku + " unpaid (no store reachable)");
			if(purchaseFailedEvent != null)
				purchaseFailedEvent("unpaid: no store reachable");
		}
	}
}
