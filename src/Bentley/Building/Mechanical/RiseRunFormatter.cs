namespace Bentley.Building.Mechanical
{
    /// <summary>
    /// Converts a slope between its "rise:run" text and its rise and run values.
    /// </summary>
    public class RiseRunFormatter
    {
        private double _riseValue;
        private double _runValue;

        public double GetRiseValue()
        {
            return _riseValue;
        }

        public double GetRunValue()
        {
            return _runValue;
        }

        public void SetRiseValue(double riseValue)
        {
            _riseValue = riseValue;
        }

        public void SetRunValue(double runValue)
        {
            _runValue = runValue;
        }

        /// <summary>
        /// Parses the text through Module1.parseRiseRunString. Text without a ':' gives no run, so
        /// the old run is kept.
        /// </summary>
        public void SetRiseRunString(string riseRunString, double oldRunValue)
        {
            Module1.parseRiseRunString(ref _riseValue, ref _runValue, riseRunString);
            if (!riseRunString.Contains(":"))
                _runValue = oldRunValue;
        }

        public string GetRiseRunString()
        {
            return _riseValue + ":" + _runValue;
        }

        public unsafe string ConvertToString(char* buffer)
        {
            return new string(buffer);
        }

        /// <summary>
        /// Copies as much of the text as fits before the NUL that ends the buffer.
        /// </summary>
        public unsafe void ConvertToChar(char* buffer, int length, string text)
        {
            if (length <= 0)
                return;
            int count = System.Math.Min(text.Length, length - 1);
            for (int i = 0; i < count; i++)
                buffer[i] = text[i];
            buffer[count] = '\0';
        }
    }
}
