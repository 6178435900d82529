namespace SolreZo.WebUpdater {

    /// <summary>
    /// Free space of a drive as MyDriveInfo.GetInfo found it; Result 0 means it could not be read.
    /// </summary>
    public struct MyDriveInfoSystem {

        private int _result;
        private long _free;

        public int Result { get { return _result; } }
        public long Free { get { return _free; } }

        public MyDriveInfoSystem(int result, long free) {
            _result = result;
            _free = free;
        }
    }
}
