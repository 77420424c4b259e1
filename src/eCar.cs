/// <summary>
/// The cars, in the garage's browsing order. Saved as their number (selected car, parts), so new
/// cars go at the end.
/// </summary>
public enum eCar
{
	carGolf,
	carFiat500,
	carHondaFit,
	carCivic,
	carSmart,
	carMercedesTruck,
	carSubaru,
	carF150,
	carPeterbilt,
	carMustang,
	carVWVan,
	carHilux,
	carCamaro,
	carSprinter,
	carPontiac,
	carBmw320,
	carRatRoad,
	carBmwM3,
	carTesla,
	carTransAm,
	carScud,
	carBigFoot,
	carDodgeCharger,
	carBmwI8,
	carFerrari,
	carAstonMartin,
	carPorsche918
}
