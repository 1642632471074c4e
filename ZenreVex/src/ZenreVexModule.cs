/*
 * Starts the application's modules in a fixed order and sets WPF defaults for fonts and tooltips.
 * Initialize first logs available memory and registers a memory logger and a memory monitor. It
 * then calls each module's initializer in turn and registers shared instances with Workflow. Last,
 * it loads the marked hands provider.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.Hud;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;
using ZenreVex.RangeResearch;
using ZenreVex.Replayer;
using ZenreVex.Telemetry;
using HudBase;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex
{
	public class ZenreVexModule
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Initialize(IEventAggregator eventAggregator = null)
		{
			LogSessions.Main.EnterMethod("ZenreVexModule.Initialize");
			// Trace.Close flushes and closes the listeners of System.Diagnostics.Trace before the
			// module logging begins.
			Trace.Close();
			LogSessions.Main.LogMessage("Creating memory provider...");
			Telemetric.Main.TrackMetric(TeleMetrics.AvailableMemoryMb, (double) new MemoryProvider(LogSessions.Main).GetAvailableMemoryMb());
			LogSessions.Main.LogMessage("Memory counter created");
			Workflow.RegisterInstance(new MemoryLogger().Start());
			// The monitor is built with an ImportMemoryLimitPolicy and its interval argument, and
			// it is started before it is registered.
			Workflow.RegisterInstance(new MemoryMonitor(new ImportMemoryLimitPolicy(8000f), 10000, LogSessions.Main).Start());
			// Inside namespace ZenreVex, a bare Common resolves to ZenreVex.Common. global:: is
			// needed to reach the separate top-level Common module, which is the only one that
			// receives the event aggregator.
			new global::Common.CommonModule().Initialize(eventAggregator);
			new Common.CommonModule().Initialize();
			new Model.ModelModule().Initialize();
			new Database.DatabaseModule().Initialize();
			new EditorModule().Initialize();
			new ReplayerModule().Initialize();
			new ImportModule().Initialize();
			new DataViewModule().Initialize();
			new LicenseModule().Initialize();
			// HudBaseController is registered before HudModule.Initialize runs.
			Workflow.RegisterInstance(new HudBaseController());
			new HudModule().Initialize();
			PacksProvider.CheckUserPacksIds();
			new RangeResearchModule().Init();
			// If UsedPacksIds is null, the null-conditional operator logs null instead of
			// throwing.
			LogSessions.Main.LogString("PacksProvider.UsedPacksIds", PacksProvider.UsedPacksIds?.AggregateToStr(", "));
			Workflow.RegisterInstance<IMarkedHandsProvider>(new MarkedHandsProvider().Load());
			LogSessions.Main.LeaveMethod("ZenreVexModule.Initialize");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void OverrideMetadata()
		{
			var fontFamily = new FontFamily(new Uri("pack://application:,,,/materialgglDesign;component/", UriKind.Absolute), "./Resources/Roboto/#Roboto");
			// WPF allows OverrideMetadata only once per property and type, so calling this method
			// a second time throws.
			TextElement.FontFamilyProperty.OverrideMetadata(typeof (TextElement), new FrameworkPropertyMetadata(fontFamily));
			TextBlock.FontFamilyProperty.OverrideMetadata(typeof (TextBlock), new FrameworkPropertyMetadata(fontFamily));
			// ShowDuration is in milliseconds, so Int32.MaxValue keeps tooltips open for as long
			// as the pointer stays over them.
			ToolTipService.ShowDurationProperty.OverrideMetadata(typeof (ToolTip), new FrameworkPropertyMetadata(Int32.MaxValue));
		}
	}
}
