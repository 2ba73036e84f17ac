namespace RENBEBEX.TalveVia.Client.MessageAgents
{
	using System;
	using System.Collections.Generic;

	using RENBEBEX.TalveVia;
	using RENBEBEX.TalveVia.Types.DataTypes;
	using RENBEBEX.TalveVia.Types.DTOs;

	/// <summary>
	/// A factory for creating message agents required to service a work item from a client.
	/// </summary>
	public static class MessageAgentFactory
	{
		#region Members

		/// <summary>
		/// This Type-to-Type map is used to associate a given message agent to a specific message.
		/// </summary>
		private static readonly Dictionary<Type, Type> s_agentMap;

		#endregion

		#region Construction
		/// <summary>
		/// This static constructor builds the Type-to-Type map used to resolve specific messages to particular agents.
		/// </summary>
		static MessageAgentFactory()
		{
			// Add throws on a duplicate key, so registering one work item type twice fails the
			// static constructor and with it every later factory call.
			s_agentMap = new Dictionary<Type, Type>();

			s_agentMap.Add(typeof(ResidentUpdateWorkItem), typeof(ResidentMessageAgent));
			s_agentMap.Add(typeof(UserUpdateWorkItem), typeof(UserMessageAgent));
			s_agentMap.Add(typeof(UserDeleteWorkItem), typeof(UserDeleteMessageAgent));
			s_agentMap.Add(typeof(UserDeleteAllWorkItem), typeof(UserDeleteAllMessageAgent));
			Type orderUpdateAgentType = typeof(OrderMessageAgent);
			// A closed generic is a distinct Type, so each order kind needs its own entry pointing
			// to the same agent.
			s_agentMap.Add(typeof(OrderUpdateWorkItem<MedicationOrder>), orderUpdateAgentType);
			s_agentMap.Add(typeof(OrderUpdateWorkItem<RehabClarificationOrder>), orderUpdateAgentType);
			s_agentMap.Add(typeof(OrderUpdateWorkItem<RehabOrder>), orderUpdateAgentType);
			s_agentMap.Add(typeof(OrderUpdateWorkItem<Order>), orderUpdateAgentType);
			s_agentMap.Add(typeof(NursingInstructionsUpdateWorkItem), typeof(UpdateNursingInstructionsMessageAgent));
			s_agentMap.Add(typeof(DeleteAllWorkItem), typeof(DeleteAllMessageAgent));
			s_agentMap.Add(typeof(ResidentDeleteWorkItem), typeof(ResidentDeleteMessageAgent));
			s_agentMap.Add(typeof(AdminRecordUpdateWorkItem), typeof(AdminHxUpdateMessageAgent));
			s_agentMap.Add(typeof(ReportItem), typeof(ReportMessageAgent));
			s_agentMap.Add(typeof(SiteInfoUpdateWorkItem), typeof(SiteInfoUpdateMessageAgent));
			s_agentMap.Add(typeof(OrderDeleteWorkItem), typeof(OrderDeleteMessageAgent));
			s_agentMap.Add(typeof(RehabTreatmentUpdateWorkItem), typeof(RehabTreatmentUpdateMessageAgent));
			s_agentMap.Add(typeof(RehabTreatmentDeleteWorkItem), typeof(RehabTreatmentDeleteMessageAgent));
			s_agentMap.Add(typeof(AdminRecordDeleteWorkItem), typeof(AdminHxDeleteMessageAgent));
			s_agentMap.Add(typeof(UpdateTalveViaURLWorkItem), typeof(UpdateTalveViaURLMessageAgent));
		}

		/// <summary>
		/// Creates an instance of the message agent required to service a given work item.
		/// </summary>
		/// <param name="item">The item containing the information to process.</param>
		/// <returns>An instance of the required message agent to service the given work item.</returns>
		public static MessageAgent GetMessageAgent(WorkItem item)
		{
			Type agentType = null;

			// Lookup is by exact runtime type, so a subclass of a mapped work item is not found.
			if (!s_agentMap.TryGetValue(item.GetType(), out agentType) || agentType == null)
			{
				// The type name is given to tell the caller which message has no agent.
				throw new ArgumentOutOfRangeException("Unsupported message type: " + item.GetType().Name);
			}

			// Each call creates a new agent through its public parameterless constructor; an agent
			// type without one throws here.
			return Activator.CreateInstance(agentType) as MessageAgent;
		}

		#endregion
	}
}
