// Stand-in for the API of the host, the optics simulation program that loads this class, which
// cannot be had here: the members that src/ calls, plus what the example and the tests need to
// build a light path and hand an element a detected result.
using System;
using System.Collections.Generic;

namespace VirtualLabAPI.Core.Common { }
namespace VirtualLabAPI.Core.Documentation.Attributes { }
namespace VirtualLabAPI.Core.Documentation.FunctionHelp.Detail { }
namespace VirtualLabAPI.Core.Documentation.Global { }
namespace VirtualLabAPI.Core.FieldRepresentations.LocallyPolarized.SpectralRepresentation { }
namespace VirtualLabAPI.Core.FieldRepresentations.LocallyPolarized.SpectralTransmission { }
namespace VirtualLabAPI.Core.FieldRepresentations.SpatialTransmission { }
namespace VirtualLabAPI.Core.FieldRepresentations.Utilities { }
namespace VirtualLabAPI.Core.Functions { }
namespace VirtualLabAPI.Core.BasicFunctions { }
namespace VirtualLabAPI.Core.CharacteristicValue { }
namespace VirtualLabAPI.Core.Distributions { }
namespace VirtualLabAPI.Core.ImagingElements.Utilities { }
namespace VirtualLabAPI.Core.ImagingOptics { }
namespace VirtualLabAPI.Core.LightPath.Parameters { }
namespace VirtualLabAPI.Core.Numerics.Utilities { }
namespace VirtualLabAPI.Core.Simulation.Analyzer { }
namespace VirtualLabAPI.Lib.Base.FieldRepresentations.Globalized.Generic.Utilities { }
namespace VirtualLabAPI.Lib.Base.FieldRepresentations.LocallyPolarized.SpatialDisplacement.RSoft { }
namespace VirtualLabAPI.Lib.Base.FieldRepresentations.Utilities.CanonicalScalingConvention { }

namespace VirtualLabAPI.Core.BasicDataTypes
{
    public class VectorD
    {
    }
}

namespace VirtualLabAPI.Core.Numerics
{
    public struct Complex
    {
        /// <summary>
        /// Both arguments are dropped and the struct holds no value, whereas a complex number in
        /// the host keeps its real and imaginary parts.
        /// </summary>
        public Complex(double real, double imaginary)
        {
        }
    }
}

namespace VirtualLabAPI.Core.Simulation
{
    public class SamplingParameters
    {
    }
}

namespace VirtualLabAPI.Core.FieldRepresentations
{
    public class ComplexAmplitude
    {
        public bool IsLocallyPolarized;

        public ComplexAmplitude(bool isLocallyPolarized)
        {
            IsLocallyPolarized = isLocallyPolarized;
        }
    }

    public class ComplexAmplitudeView
    {
        public ComplexAmplitude ComplexAmplitude;

        public ComplexAmplitudeView(ComplexAmplitude complexAmplitude)
        {
            ComplexAmplitude = complexAmplitude;
        }
    }
}

namespace VirtualLabAPI.Core.LightPath
{
    public enum ElementType { Source, Component, Screen, Detector }

    public class DetectorResult
    {
        public object Data;
    }

    public class DetectorResultEventArgs : EventArgs
    {
        public DetectorResult DetectorResult;
    }

    public class LightPathElement
    {
        public ElementType Type;
        public LightPathElement Input; // feeds this element; null for a source
        public bool Active = true; // a source can be switched off
        public bool UseForParameterRun;
        public event EventHandler<DetectorResultEventArgs> NewDetectorResult;

        public LightPathElement(ElementType type, LightPathElement input)
        {
            Type = type;
            Input = input;
        }

        // The host hands the element a detected result.
        public void Detect(object data)
        {
            if (NewDetectorResult != null)
                NewDetectorResult(this, new DetectorResultEventArgs { DetectorResult = new DetectorResult { Data = data } });
        }
    }

    public class Lightpath
    {
        private List<LightPathElement> elements = new List<LightPathElement>();

        public void Add(LightPathElement element)
        {
            elements.Add(element);
        }

        public int[] GetLPEsForGivenTypes(ElementType[] types, bool ignored)
        {
            List<int> found = new List<int>();
            for (int i = 0; i < elements.Count; i++)
                if (Array.IndexOf(types, elements[i].Type) >= 0)
                    found.Add(i);
            return found.ToArray();
        }

        public bool IsLPEConnectedToActiveSource(int index)
        {
            LightPathElement element = elements[index];
            while (element.Input != null)
                element = element.Input;
            return element.Type == ElementType.Source && element.Active;
        }

        public LightPathElement GetLPEForGivenIndex(int index)
        {
            return elements[index];
        }
    }
}

namespace VirtualLabAPI
{
    public class DataDisplay
    {
        public void LogError(string message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Globals
    {
        public static DataDisplay DataDisplay = new DataDisplay();
    }
}
