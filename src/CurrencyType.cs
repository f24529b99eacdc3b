public enum CurrencyType
{
	HardCurrency, //This is Gold.
    SoftCurrency //This is the Treasure Pile
}
