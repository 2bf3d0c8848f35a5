/*
 * Empty scene controller that relies entirely on its generic base.
 */
using ThriftDataModel;

public class StoreBoostSceneController : GameSceneController<StoreBoostSceneModel>
{
}
