/*
 * Keeps one lazily created shared instance that carries the current query parameters set by
 * MainClass.
 */
namespace talrevan
{
    class PublicClass
    {
        static PublicClass _Instance = null;

        public static PublicClass GetInstance()
        {
            if (_Instance == null)
                _Instance = new PublicClass();
            return _Instance;
        }

        /// <summary>
        /// Starts as a fresh object, so reads before any assignment get a non-null value; the
        /// setter stores whatever it receives.
        /// </summary>
        private jslibrary.QueryRecordPara mCurrentQueryRecordPara = new jslibrary.QueryRecordPara();
        public jslibrary.QueryRecordPara CurrentQueryRecordPara
        {
            get { return this.mCurrentQueryRecordPara; }
            set { this.mCurrentQueryRecordPara = value; }
        }
    }
}
