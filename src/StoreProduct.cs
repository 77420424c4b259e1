/// <summary>
/// Something the coin store holds for the player, by its id (a part, an in-app product), and how
/// many of it the player has.
/// </summary>
public class StoreProduct
{
	private string _id;
	private int _stock;

	public StoreProduct(string pId, int pStock)
	{
		_id = pId;
		_stock = pStock;
	}

	public string id
	{
		get { return _id; }
	}

	public bool IsBought()
	{
		return _stock > 0;
	}
}
