/*
 * Sealed sub-entity type used as the type argument of ACTTable's sub-entity manager; it only
 * passes its state to the base.
 */
using Act.Framework;
using Act.Framework.CustomEntities;

namespace RENROZA.OutlookDrop.ACT
{
	public sealed class CSE_CLASS : CustomSubEntity
	{
		
		#region CONSTRUCTORS
		/// <summary>
		/// Default constructor
		/// </summary>
		public CSE_CLASS(CustomSubEntity.CustomSubEntityInitializationState state)
			:
		base ( state )
		{
		}
	
		#endregion
	}
}
