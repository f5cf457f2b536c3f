/*
 * Wraps a lightpath so that the fields reaching its screens and detectors can be captured, one
 * simulation result at a time. The constructor stores the lightpath. The subscribe method then
 * attaches or detaches a handler on each screen or detector connected to an active source. When a
 * result arrives, that handler keeps the latest globally polarized complex amplitude and sets a
 * flag to mark it as new.
 */
using System;
using VirtualLabAPI.Core;
using VirtualLabAPI;
using VirtualLabAPI.Core.Common;
using VirtualLabAPI.Core.Documentation;
using VirtualLabAPI.Core.Documentation.Attributes;
using VirtualLabAPI.Core.Documentation.Global;
using VirtualLabAPI.Core.FieldRepresentations.Utilities;
using VirtualLabAPI.Core.Functions;
using VirtualLabAPI.Core.BasicDataTypes;
using VirtualLabAPI.Core.BasicFunctions;
using VirtualLabAPI.Core.CharacteristicValue;
using VirtualLabAPI.Core.Distributions;
using VirtualLabAPI.Core.Documentation.FunctionHelp;
using VirtualLabAPI.Core.Documentation.FunctionHelp.Detail;
using VirtualLabAPI.Core.FieldRepresentations;
using VirtualLabAPI.Core.FieldRepresentations.LocallyPolarized;
using VirtualLabAPI.Core.FieldRepresentations.LocallyPolarized.SpectralRepresentation;
using VirtualLabAPI.Core.FieldRepresentations.LocallyPolarized.SpectralTransmission;
using VirtualLabAPI.Core.FieldRepresentations.SpatialTransmission;
using VirtualLabAPI.Core.ImagingElements.Utilities;
using VirtualLabAPI.Core.ImagingOptics;
using VirtualLabAPI.Core.LightPath;
using VirtualLabAPI.Core.LightPath.Parameters;
using VirtualLabAPI.Core.Numerics;
using VirtualLabAPI.Core.Numerics.Utilities;
using VirtualLabAPI.Core.Simulation;
using VirtualLabAPI.Core.Simulation.Analyzer;
using VirtualLabAPI.Lib.Base.FieldRepresentations.Globalized.Generic.Utilities;
using VirtualLabAPI.Lib.Base.FieldRepresentations.LocallyPolarized.SpatialDisplacement.RSoft;
using VirtualLabAPI.Lib.Base.FieldRepresentations.Utilities.CanonicalScalingConvention;


namespace Scenario507_Ring_Resonator
{
	#region FOXLI
	public class RingResonatorSimulationFoxLi
	{
        public bool InstableAnalysis;
        public bool ShowLPDForUnstableAnalysis;
        public	int            MaximumIteration = 200;
		public	double				Tolerance     = 1e-9;
        /// <summary>
        /// The lightpath whose detector events feed this class; it is set once in the constructor
        /// and searched again on every subscribe or unsubscribe call.
        /// </summary>
        private Lightpath iteratedLPDPower;
        public bool roundtripPower_on = true;
        public bool normalizeField_Power = true;
        public int IncrementStoredFields = 10;

        private SamplingParameters sampPowerIn = new SamplingParameters();
        private SamplingParameters sampPowerOut = new SamplingParameters();
        private VectorD offsetPower = new VectorD();
        Complex eigval = new Complex(0, 0);
        /// <summary>
        /// Only the event handler sets this flag here, so whoever reads the captured field must
        /// clear it to notice the next result.
        /// </summary>
        private bool _newResultPower;
        /// <summary>
        /// Backing fields for the current and previous captured fields; the properties below guard
        /// every write to them.
        /// </summary>
        private ComplexAmplitude _caPower, _caPower_previous;
        private ComplexAmplitude CAPower 
        { set { if (value != null && value.IsLocallyPolarized) throw new ArgumentException("The analysis is restricted for the simualtion of globally polarized fields"); _caPower = value; } 
          get { return _caPower; } }

        private ComplexAmplitude CAPower_previous
        { set { if (value != null && value.IsLocallyPolarized) throw new ArgumentException("The analysis is restricted for the simualtion of globally polarized fields"); _caPower_previous = value; }
          get { return _caPower_previous; } }
        private double conv;

        public RingResonatorSimulationFoxLi(Lightpath lightpath)
        {
            iteratedLPDPower = lightpath;
        }

        /// <summary>
        /// Logs an error and returns false only when the lightpath has no screen or detector at
        /// all. It otherwise returns true, even if none is connected to an active source and
        /// nothing was attached.
        /// </summary>
        public bool subscribeTo_OrUnsubcribeFrom_NewDetectorResultEvent_Power(bool subscribe)
        {
            int[] indDetPower = iteratedLPDPower.GetLPEsForGivenTypes(new VirtualLabAPI.Core.LightPath.ElementType[] { VirtualLabAPI.Core.LightPath.ElementType.Screen, VirtualLabAPI.Core.LightPath.ElementType.Detector }, false);
            if (indDetPower != null && indDetPower.Length > 0)
            {
                for (int i = 0; i < indDetPower.Length; i++)
                    if (iteratedLPDPower.IsLPEConnectedToActiveSource(indDetPower[i]))
                    {
                        LightPathElement LPE = iteratedLPDPower.GetLPEForGivenIndex(indDetPower[i]);
                        if (subscribe)
                        {
                            LPE.NewDetectorResult += new EventHandler<DetectorResultEventArgs>(onNewDetectorResult_Power);
                            LPE.UseForParameterRun = true;
                        }
                        else
                        {
                            // Removing a freshly created delegate still detaches the earlier one,
                            // because delegates for the same method on the same instance compare
                            // equal. Subscribing twice attaches the handler twice.
                            LPE.NewDetectorResult -= new EventHandler<DetectorResultEventArgs>(onNewDetectorResult_Power);
                            LPE.UseForParameterRun = false;
                        }
                    }
                return true;
            }
            Globals.DataDisplay.LogError("Could not find detectors or screens.");
            return false;
        }

        public void onNewDetectorResult_Power(object sender, DetectorResultEventArgs e)
        {
            // Results whose data is not a ComplexAmplitudeView are ignored, leaving the stored
            // field and the flag unchanged.
            if (e.DetectorResult.Data is ComplexAmplitudeView)
            {
                // Goes through the CAPower setter, so a locally polarized field throws here inside
                // the event dispatch.
                CAPower = (e.DetectorResult.Data as ComplexAmplitudeView).ComplexAmplitude;
                _newResultPower = true;
            }
        }
      }
	#endregion
}
