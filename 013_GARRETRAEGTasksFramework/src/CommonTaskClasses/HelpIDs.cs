/*
 * Holds the help topic numbers that the tasks' panels refer to; since they are const, their values
 * are copied into each assembly that uses them at build time, so changing a number needs those
 * assemblies rebuilt.
 */
namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The help topics of the tasks' panels.
	/// </summary>
	public static class HelpIDs
	{
		/// <summary>
		/// The first four names take numbers from 1001, and each later block of names with a shared
		/// prefix starts its own hundred (1101, 1201, 1301, 1401).
		/// </summary>
		public const int rbiviewDataRoles = 1001;
		public const int lrgrdPredictedGraphs = 1002;
		public const int lrgrdPredictions = 1003;
		public const int lrgrdResidualGraphs = 1004;
		public const int LinearInfluence = 1101;
		public const int LinearPlots = 1102;
		public const int LinearPostHocTest = 1103;
		public const int LinearPredictedPlots = 1104;
		public const int LinearPredictionModels = 1105;
		public const int LinearPredictions = 1106;
		public const int LinearResidual = 1107;
		public const int linear_output_data = 1201;
		public const int linear_diagplots_resid = 1202;
		public const int linear_diagplots_plots = 1203;
		public const int linear_diagplots_influence = 1204;
		public const int linear_output_predictions = 1205;
		/// <summary>
		/// CommonWorkPanelGraphics, CommonWorkPanelGraphics2 and CommonWorkPanelGraphics3 are three
		/// separate topics, 1302 to 1304.
		/// </summary>
		public const int CommonODSOutputPanel = 1301;
		public const int CommonWorkPanelGraphics = 1302;
		public const int CommonWorkPanelGraphics2 = 1303;
		public const int CommonWorkPanelGraphics3 = 1304;
		public const int CommonWorkPanelPredictions = 1305;
		public const int MixedModels_Panels_LSMeans = 1401;
		public const int MixedModels_Panels_MeansPlots = 1402;
		public const int MixedModels_Panels_Predicted = 1403;
		public const int MixedModels_Panels_PredictedValuesPlots = 1404;
		public const int MixedModels_Panels_Random = 1405;
		public const int MixedModels_Panels_Repeated = 1406;
		public const int MixedModels_Panels_ResidualPlots = 1407;
		public const int MixedModels_Panels_TaskRoles = 1408;
	}
}
