/*
 * Serializable record of a purchase's product, receipt, signature and order ID.
 */
using System;

[Serializable]
public class BuyResult {
	public string productId;
	public string receipt;
	public string signature;
	public string orderId;
}
