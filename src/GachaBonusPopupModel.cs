/*
 * Popup data that carries a list of GachaExtraItem bonus entries.
 */
using System.Collections.Generic;
using ThriftProtocol;

public class GachaBonusPopupModel : StandardPopupDataModel
{
	public List<GachaExtraItem> bonusItems;
}
