using System.Collections.Generic;

namespace ThriftDataModel
{
	public partial class DataModel
	{
		/// <summary>
		/// The environments a mission's road passes through, in order: the entries of EnvironmentAssetDMs named
		/// by the mission's environment.
		/// </summary>
		public List<EnvironmentAssetDataModel> EnvironmentTransitionsForMission(Mission mission)
		{
			return EnvironmentAssetDMs.FindAll(delegate(EnvironmentAssetDataModel x) {
				return x.EnvironmentName == mission.EnvironmentName; });
		}
	}
}
