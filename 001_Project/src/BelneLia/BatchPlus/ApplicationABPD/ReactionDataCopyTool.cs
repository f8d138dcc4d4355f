/*
 * Makes deep copies of reaction data sets, reactions and reaction elements with one shared
 * deep-copy tool. It then re-links each copy to existing component objects, so clones refer to
 * live material data rather than copies of it.
 */
using BelneLia.BatchPlus.Types;

namespace BelneLia.BatchPlus.ApplicationABPD
{
	public class ReactionDataCopyTool
	{
		private ReactionDataCopyTool()
		{ }

		public static ReactionDataCopyTool GetSingleton()
		{
			return singleton;
		}

		public ReactionDataSet CloneReactionDataSet(ReactionDataSet dataSetPrototype, ReactionSetManager manager)
		{
			ReactionDataSet result = copyTool.GetObject(dataSetPrototype) as ReactionDataSet;
			// Re-links components from the manager's materials. A failed cast leaves result null,
			// which RefreshPurecomponent returns on without doing anything.
			manager.RefreshPurecomponent(result);
			return result;
		}

		public Reaction CloneReaction(Reaction reactionPrototype, ReactionSetManager manager)
		{
			Reaction result = copyTool.GetObject(reactionPrototype) as Reaction;
			manager.RefreshPurecomponent(result);
			return result;
		}

		public ReactElement CloneReactElement(ReactElement prototype)
		{
			ReactElement result = null;
			if (null != prototype)
			{
				result = copyTool.GetObject(prototype) as ReactElement;
				if (null != result)
				{
					// Gives the clone the prototype's own Component object, so the two share it.
					result.Component = prototype.Component;
				}
			}
			return result;
		}

		private DeepCopyTool copyTool = DeepCopyTool.GetCopyToolSingleton();
		private static readonly ReactionDataCopyTool singleton = new ReactionDataCopyTool();
	}
}
