/// <summary>
/// Holds the game's definitions. Null until the connect sequence has downloaded and read the data model.
/// </summary>
public class DataModelManager : Singleton<DataModelManager>
{
	public ThriftDataModel.DataModel DataModel { get; set; }
}
