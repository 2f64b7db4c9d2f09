namespace BaseUtils.Algorithms
{
    /// <summary>
    /// A named measure fed one value at a time.
    /// </summary>
    public abstract class Statistics
    {
        public string Title { get; protected set; }

        public virtual string Measure
        {
            get { return Title; }
        }

        public virtual double Value { get; protected set; }

        public abstract void Process(double value);

        protected abstract void Reset();
    }
}
