/*
 * Eight entity kinds, numbered 0 to 7 from Contact onward.
 */
namespace RENROZA.OutlookDrop.Enums
{
	public enum EntityType
	{
		Contact,
		Company,
		Group,
		Opportunity,
		ResidenceBuild, Residence, Insurance, InsuranceBuild,
	}
}
