using UnityEngine;

/// <summary>
/// The store: buys ProductID through the app store, then returns to the view that opened it.
/// </summary>
public class MenuViewStore : MenuView
{
	public static string SourceMenu;
	public static string ProductID;

	public UILabel LblProduct;

	public override void InitView()
	{
		base.InitView();
		if (LblProduct != null && ProductID != null)
			LblProduct.text = Localization.Get(ProductID.ToUpper());
	}

	public void Buy()
	{
		Master.StoreManager.Purchase(ProductID);
	}

	public override void Back()
	{
		MenuMaster.instance.LoadView(string.IsNullOrEmpty(SourceMenu) ? "Home" : SourceMenu);
	}
}
