namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// The kinds of tax case of the ELSTER object model; the names are those of the stored tax type texts.
	/// </summary>
	public enum ElsterTaxType
	{
		UStVA,
		LStA,
		LStB,
		UStDV,
		EStE,
		Zm,
		Ebilanz,
		EueR,
		ElstamAn,
		ElstamAb,
		ElstamUm,
		ElstamAenListAbh,
		UstE
	}
}
