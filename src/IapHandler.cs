using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app billing side of MyStore: it starts billing with the store's products, tells their
/// prices, and asks billing for a purchase, answering the caller once, paid or not.
/// </summary>
public class IapHandler : IStoreListener
{
	private static readonly string[] s_nonConsumables = { "StarterPack", "StarterPack2", "BundleVehicles" };

	private IStoreController _controller;
	private Dictionary<string, Action<bool>> _pending = new Dictionary<string, Action<bool>>();

	public IapHandler()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		List<string> ids = new List<string> { "WeekendOfferTwo", "WeekendOfferThree", "WeekendOfferFour" };
		foreach (eStorePack pack in Enum.GetValues(typeof(eStorePack)))
		{
			if (pack != eStorePack.PackrewardedGold && pack != eStorePack.PackrewardedSilver)
				ids.Add(pack.ToString());
		}
		foreach (string id in ids)
		{
			builder.AddProduct(id, Array.IndexOf(s_nonConsumables, id) >= 0 ? ProductType.NonConsumable : ProductType.Consumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public bool Initialized
	{
		get { return _controller != null; }
	}

	public List<Product> GetProductsDetails()
	{
		return _controller == null ? new List<Product>() : new List<Product>(_controller.products.all);
	}

	/// <summary>
	/// The price as billing shows it, empty while billing does not know the product.
	/// </summary>
	public string GetPrice(string pId)
	{
		Product product = _controller == null ? null : _controller.products.WithID(pId);
		return product == null ? string.Empty : product.metadata.localizedPriceString;
	}

	/// <summary>
	/// pCallback gets true once billing says the product is paid, false when it is not, when billing
	/// has not started, or when the same product is already being bought.
	/// </summary>
	public void Buy(string pId, Action<bool> pCallback)
	{
		if (_controller == null || _pending.ContainsKey(pId))
		{
			pCallback(false);
			return;
		}
		_pending[pId] = pCallback;
		_controller.InitiatePurchase(pId);
	}

	private void answer(string pId, bool pPaid)
	{
		Action<bool> callback;
		if (_pending.TryGetValue(pId, out callback))
		{
			_pending.Remove(pId);
			callback(pPaid);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		_controller = controller;
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		answer(e.purchasedProduct.definition.id, true);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		answer(product.definition.id, false);
	}
}
