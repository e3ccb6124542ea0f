/*
 * Converts an input file to a WMA file with a DirectShow graph. BuildGraphWma adds a source filter
 * for the file and a SampleGrabber limited to PCM audio, and lets the capture graph builder
 * connect them. WriteWMA adds a WM ASF Writer with the output file name and the profile GUID from
 * htWma, then connects the grabber to it. ToWma runs the graph, waits for it to finish, then
 * removes and releases every filter and the graph; the finally block calls ReleaseGraph if that
 * cleanup was not reached.
 */
using System;
using System.Collections.Generic;

namespace Dalretro.Audio
{
    public class DsConvert
    {
        private static Dictionary<WmaProfile, Guid> GetWmaDict()
        {
            Guid mono28_8 = new Guid("7EA3126D-E1BA-4716-89AF-F65CEE0C0C67");
            Guid stereo28 = new Guid("7E4CAB5C-35DC-45bb-A7C0-19B28070D0CC");
            Guid stereo32 = new Guid("60907F9F-B352-47e5-B210-0EF1F47E9F9D");
            Guid stereo48 = new Guid("5EE06BE5-492B-480a-8A8F-12F373ECF9D4");
            Guid stereo64 = new Guid("09BB5BC4-3176-457f-8DD6-3CD919123E2D");
            Guid stereo96 = new Guid("1FC81930-61F2-436f-9D33-349F2A1C0F10");
            Guid stereo128 = new Guid("407B9450-8BDC-4ee5-88B8-6F527BD941F2");
            
            return new Dictionary<WmaProfile, Guid>()
            {
                {WmaProfile.Mono28, mono28_8},
                {WmaProfile.Stereo28, stereo28},
                {WmaProfile.Stereo32, stereo32},
                {WmaProfile.Stereo48, stereo48},
                {WmaProfile.Stereo64, stereo64},
                {WmaProfile.Stereo96, stereo96},
                {WmaProfile.Stereo128, stereo128},
            };
        }

        /// <summary>
        /// Built once when the class initializes; WriteWMA looks the profile up here, and a value
        /// outside the seven enum members throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<WmaProfile, Guid> htWma = GetWmaDict();

        public enum WmaProfile : int
        {
            Mono28, Stereo28, Stereo32, Stereo48, Stereo64, Stereo96, Stereo128
        }

        /// <summary>
        /// Blocks the caller until the graph completes, because WaitForCompletion is given -1 (no
        /// timeout). Failures raised through checkHR surface as exceptions, and the finally block
        /// releases the graph before they reach the caller.
        /// </summary>
        public static void ToWma(string infile, string outfile, WmaProfile profile)
        {
            WinApi.IGraphBuilder pGraph = null;
            IntPtr fetched = IntPtr.Zero;
            try
            {
                pGraph = (WinApi.IGraphBuilder)new WinApi.FilterGraph();
                BuildGraphWma(pGraph, infile, outfile, profile);
                WinApi.IMediaControl pControl = (WinApi.IMediaControl)pGraph;
                WinApi.IMediaEvent pEvent = (WinApi.IMediaEvent)pGraph;

                DsConvert.checkHR(pControl.Run(), "Can't run the graph");
                WinApi.EventCode ec;
                DsConvert.checkHR(pEvent.WaitForCompletion(-1, out ec), "error while processing");
                // Only EC_COMPLETE (0x01) means the whole stream was written.
                if ((int)ec != 1) throw new System.Runtime.InteropServices.COMException("error while processing");

                pControl.Stop();

                WinApi.IEnumFilters ef;
                DsConvert.checkHR(pGraph.EnumFilters(out ef), "can't enumerate filters");

                WinApi.IBaseFilter[] filter = new WinApi.IBaseFilter[1];
                // Four bytes hold the Int32 count that IEnumFilters.Next writes on each call.
                fetched = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(4);

                List<WinApi.IBaseFilter> filters = new List<WinApi.IBaseFilter>();

                while (ef.Next(1, filter, fetched) == 0)
                {
                    // A zero count means nothing was fetched even though Next reported success, so
                    // enumeration ends.
                    if (System.Runtime.InteropServices.Marshal.ReadInt32(fetched) < 1)
                    {
                        break;
                    }
                    filters.Add(filter[0]);

                }

                foreach (WinApi.IBaseFilter bf in filters)
                {
                    pGraph.RemoveFilter(bf);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(bf);
                }
                // pGraph and fetched are reset after release so the finally block does not release
                // or free them a second time.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pGraph);
                pGraph = null;
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(fetched);
                fetched = IntPtr.Zero;
            }
            finally
            {
                if (pGraph != null) ReleaseGraph(pGraph);
                if (fetched != IntPtr.Zero) System.Runtime.InteropServices.Marshal.FreeCoTaskMem(fetched);
                GC.Collect();
            }
        }

        private static void checkHR(int hr, string msg)
        {
            // Only negative HRESULTs count as failures; success codes such as S_FALSE (1) pass.
            if (hr < 0) System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// Cleanup for the path where ToWma did not finish: stops the graph, removes and releases
        /// each filter it can enumerate, and releases the graph itself. If EnumFilters fails, only
        /// the graph is released.
        /// </summary>
        private static void ReleaseGraph(WinApi.IGraphBuilder pGraph)
        {
            ((WinApi.IMediaControl)pGraph).Stop();
            WinApi.IEnumFilters ef;
            if (pGraph.EnumFilters(out ef) >= 0)
            {
                WinApi.IBaseFilter[] filter = new WinApi.IBaseFilter[1];
                List<WinApi.IBaseFilter> filters = new List<WinApi.IBaseFilter>();
                // No fetched-count pointer is passed here, so filter[0] is cleared after each pass
                // and a null slot ends the loop.
                while (ef.Next(1, filter, IntPtr.Zero) == 0 && filter[0] != null)
                {
                    filters.Add(filter[0]);
                    filter[0] = null;
                }
                foreach (WinApi.IBaseFilter bf in filters)
                {
                    pGraph.RemoveFilter(bf);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(bf);
                }
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pGraph);
        }

        private static void BuildGraphWma(WinApi.IGraphBuilder pGraph, string infile, string outfile, WmaProfile profile)
        {
            WinApi.IBaseFilter pSource;
            DsConvert.checkHR(pGraph.AddSourceFilter(infile, infile, out pSource), "can't add source filter for " + infile);
            WinApi.IBaseFilter pSampleGrabber = (WinApi.IBaseFilter)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("{C1F400A0-3F08-11D3-9F0B-006008039E37}")));
            DsConvert.checkHR(pGraph.AddFilter(pSampleGrabber, "SampleGrabber"), "Can't add SampleGrabber to graph");

            WinApi.AMMediaType ammt = new WinApi.AMMediaType();
            ammt.majortype = WinApi.MediaType.Audio;
            ammt.subtype = WinApi.MediaSubType.PCM;
            // Only the major type and subtype are set, so the grabber accepts PCM audio at any
            // rate or channel count.
            int iRes = ((WinApi.ISampleGrabber)pSampleGrabber).SetMediaType(ammt);
            // The result is kept in iRes and checked only after the media type is freed, so the
            // type is freed even when the call fails.
            WinApi.FreeAMMediaType(ammt);

            DsConvert.checkHR(iRes, "Can't set media type to sample grabber");


            WinApi.ICaptureGraphBuilder2 pBuilder = (WinApi.ICaptureGraphBuilder2)new WinApi.CaptureGraphBuilder2();
            DsConvert.checkHR(pBuilder.SetFiltergraph(pGraph), "Can't SetFiltergraph");

            // With no category or media type given, the builder adds whatever intermediate filters
            // it needs to link the source to the grabber.
            DsConvert.checkHR(pBuilder.RenderStream(null, null, pSource, null, pSampleGrabber), "Can't connect source filter and SampleGrabber");

            DsConvert.WriteWMA(pGraph, pBuilder, outfile, pSampleGrabber, profile);
        }

        private static void WriteWMA(WinApi.IGraphBuilder pGraph, WinApi.ICaptureGraphBuilder2 pBuilder, string outfile, WinApi.IBaseFilter pSampleGrabber, WmaProfile profile)
        {
            WinApi.IBaseFilter pWMASFWriter = (WinApi.IBaseFilter)new WinApi.WMAsfWriter();
            DsConvert.checkHR(pGraph.AddFilter(pWMASFWriter, "WM ASF Writer"), "Can't add WM ASF Writer to graph");

            WinApi.IFileSinkFilter pFileSink = pWMASFWriter as WinApi.IFileSinkFilter;
            // 0x80004002 is E_NOINTERFACE, raised through checkHR when the writer does not expose
            // IFileSinkFilter.
            if (!(pWMASFWriter is WinApi.IFileSinkFilter)) DsConvert.checkHR(unchecked((int)0x80004002), "Can't get IFileSinkFilter");

            DsConvert.checkHR(pFileSink.SetFileName(outfile, null), "Can't set filename");

            ((WinApi.IConfigAsfWriter)pWMASFWriter).ConfigureFilterUsingProfileGuid(htWma[profile]);

            DsConvert.checkHR(pBuilder.RenderStream(null, WinApi.MediaType.Audio, pSampleGrabber, null, pWMASFWriter), "Can't connect SampleGrabber and WM ASF Writer");
        }
    }
}
