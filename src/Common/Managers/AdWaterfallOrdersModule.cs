/*
 * Builds the shared ad waterfall from downloaded model settings. Each pair of ad type and step
 * identifier gets a settings key declared with a default of -1. When the model arrives,
 * OnModelDownloaded empties AdWaterfall.get and reads every key back. A negative value skips the
 * step and, for HEYZAP, disables HeyzapManagerV2. A non-negative value becomes the order of a
 * registered step, but only HEYZAP builds one.
 */
using System;
using UnityEngine;
using Common.Model;
using Common.Waterfall;
using Common.Managers;

namespace Common.Managers
{
	public class AdWaterfallOrdersModule : ModelModule
	{
		protected enum WaterfallStepIdentifier
		{ 
			TAPJOY_WITH_FLOOR,
			HEYZAP,
			TAPJOY_WITHOUT_FLOOR,
			ADMOB,
			APPODEAL
		}

		private HeyzappAdWaterfallStep.Mode heyzapMode;

		public AdWaterfallOrdersModule()
		{
		}
		
		public AdWaterfallOrdersModule( HeyzappAdWaterfallStep.Mode heyzapMode = HeyzappAdWaterfallStep.Mode.DEFAULT )
		{
			this.heyzapMode = heyzapMode;
		}

		protected string keyWaterfallPriority( AdWaterfallType type, WaterfallStepIdentifier identifier )
		{
			// The identifier HEYZAP lowercases to "heyzap", so its key reads
			// "waterfall.<type>.heyzap".
			return "waterfall." + type.ToString().ToLower() + "." + identifier.ToString().ToLower(); 
		}

		public override void FillModelDescription( ModelDescription descriptions )
		{
			foreach( AdWaterfallType type in Enum.GetValues( typeof( AdWaterfallType ) ) )
			{
				foreach( WaterfallStepIdentifier identifier in Enum.GetValues( typeof( WaterfallStepIdentifier ) ) )
				{
					// The -1 default lands on the disabled branch below unless the downloaded
					// model supplies its own value.
					descriptions.AddDescription( keyWaterfallPriority( type, identifier ), -1 );
				}
			}
		}
		
		public override void OnModelDownloaded()
		{
			// Clearing first keeps steps from an earlier download from piling up beside the new
			// ones.
			AdWaterfall.get.ClearSteps();
			
			foreach( AdWaterfallType type in Enum.GetValues( typeof( AdWaterfallType ) ) )
			{
				foreach( WaterfallStepIdentifier identifier in Enum.GetValues( typeof( WaterfallStepIdentifier ) ) )
				{
					int order = settings.GetInt( keyWaterfallPriority( type, identifier ) );

					if( order < 0 )
					{
						Debug.Log( "IDENTIFIER " + type.ToString() + " " + identifier.ToString() + " IS DISABLED" );
						
						DisableManagerIfNeeded( identifier );
						
						continue;
					}

					string stepId = null;
					IAdWaterfallStep instance = null;
					
					switch( identifier )
					{
						case WaterfallStepIdentifier.HEYZAP :
							instance = new HeyzappAdWaterfallStep( heyzapMode );
							stepId = "heyzap";
							break;
						default :
							// This continue moves to the next identifier, so identifiers without a
							// case register nothing.
							continue;
					}
					
					AdWaterfall.get.RegisterStep( new AdWaterfallStepInfo()
					                             {
						stepId = stepId, 
						type = type, 
						order = order,
						instance = instance 
					});
				}
			}
		}

		private void DisableManagerIfNeeded( WaterfallStepIdentifier identifier )
		{
			try
			{
				Manager manager = null;
				
				switch( identifier )
				{
					case WaterfallStepIdentifier.HEYZAP:
						manager = Manager.Get<HeyzapManagerV2>();
						break;
				}
				
				// Identifiers without a case leave manager null, so nothing gets disabled.
				if( manager == null )
				{
					return;
				}
				
				manager.enabled = false;
			}
			catch( UndefinedManagerException )
			{
			}
		}
	}
}
