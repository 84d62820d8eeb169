using System;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.ElsterInterfaces.V2;


namespace Lannetra.Components.Elster.DataServer
{
  /// <summary>
  /// Interface for the COM Datacontroller
  /// </summary>
  public interface IDataServerNet : IDisposable
  {
    /// <summary>
    /// Initializes the data controller
    /// </summary>
    /// <param name="productInfo">product information</param>
    /// <param name="callback">delegate to handle exceptions</param>
    void Initialize(IProductInfo productInfo, HandleExceptionHandler callback);

    /// <summary>
    /// Saves Taxdata to the database
    /// </summary>
    /// <param name="clientInfo"></param>
    /// <param name="elsterData"></param>
    /// <param name="addToSendList"></param>
    Guid CreateTaxData(IClientInfo clientInfo, object elsterData, bool addToSendList);

    /// <summary>
    /// add taxcase to sendlist
    /// </summary>
    void AddToSendCase(Guid uid);

    /// <summary>
    /// Clears the sendlist
    /// </summary>
    void ClearSendcaseList();

    /// <summary>
    /// returns the actual status ID of a tax case
    /// </summary>
    ElsterDbDeclarations.StatusIDs GetStatus(Guid uid);
    
    /// <summary>
    /// returns the base64 encoded pdf of a tax case
    /// </summary>
    /// <returns>base64 encoded pdf</returns>
    string GetPdf(Guid uid);

    /// <summary>
    /// retrun the eltser tax type of a tax case
    /// </summary>
    /// <returns>The current tax type.</returns>
    ElsterTaxType GetTaxType(Guid uid);

    /// <summary>
    /// Returns the imported data.
    /// </summary>
    /// <remarks>
    /// Depending on the actual tax type this method returns
    /// the declared form data (e.g. UST type structs)
    /// </remarks>
    /// <param name="uid">Tax case id.</param>
    /// <returns>Depending on the tax type.</returns>
    object GetTaxData(Guid uid);
  }
}
