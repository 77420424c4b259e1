/// <summary>
/// The game's coins: coin1 the silver ones, coin2 the gold ones. The names are the store's currency
/// ids.
/// </summary>
public enum eCurrency
{
	coin1,
	coin2
}
