/// <summary>
/// A car in the coin store, owned or not.
/// </summary>
public class ProductCar : StoreProduct
{
	public ProductCar(eCar pCar, int pStock) : base("car." + pCar, pStock)
	{
	}
}
