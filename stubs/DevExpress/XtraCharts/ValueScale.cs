// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// Maps values onto a value axis, from 0 at its start to 1 at its end, with the ticks to label:
    /// linear from zero or below to zero or above in steps of 1, 2 or 5 times a power of ten, or
    /// logarithmic between whole powers of the base when the axis is and there are positive values.
    /// </summary>
    internal sealed class ValueScale
    {
        private readonly bool _logarithmic;
        private readonly double _base;
        private readonly double _low;
        private readonly double _high;

        public ValueScale(Axis axis, IReadOnlyCollection<double> values)
        {
            var min = 0d;
            var max = 0d;
            var minPositive = double.MaxValue;
            foreach (var value in values)
            {
                min = Math.Min(min, value);
                max = Math.Max(max, value);
                if (value > 0)
                {
                    minPositive = Math.Min(minPositive, value);
                }
            }

            _base = axis.LogarithmicBase;
            _logarithmic = axis.Logarithmic && _base > 1 && max > 0;
            if (_logarithmic)
            {
                _low = Math.Floor(Math.Log(minPositive, _base));
                _high = Math.Max(Math.Ceiling(Math.Log(max, _base)), _low + 1);
                for (var power = _low; power <= _high; power++)
                {
                    Ticks.Add(Math.Pow(_base, power));
                }

                Baseline = Ticks[0];
                return;
            }

            if (max <= min)
            {
                max = min + 1;
            }

            var step = NiceStep((max - min) / 5);
            _low = axis.WholeRange.AutoSideMargins ? Math.Floor(min / step) * step : min;
            _high = axis.WholeRange.AutoSideMargins ? Math.Ceiling(max / step) * step : max;
            for (var tick = Math.Ceiling(_low / step) * step; tick <= _high + step / 1000; tick += step)
            {
                Ticks.Add(tick);
            }
        }

        public List<double> Ticks { get; } = new List<double>();

        /// <summary>The value bars start from: zero, or the lowest tick of a logarithmic axis.</summary>
        public double Baseline { get; }

        public double Position(double value)
        {
            if (_logarithmic)
            {
                value = value > 0 ? Math.Log(value, _base) : _low;
            }

            return Math.Max(0, Math.Min(1, (value - _low) / (_high - _low)));
        }

        private static double NiceStep(double raw)
        {
            var magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            foreach (var factor in new[] { 1, 2, 5 })
            {
                if (factor * magnitude >= raw)
                {
                    return factor * magnitude;
                }
            }

            return 10 * magnitude;
        }
    }
}
