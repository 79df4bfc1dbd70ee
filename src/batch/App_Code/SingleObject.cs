/*
 * Lazily creates one shared SingleObject through double-checked locking and uses it to hold
 * references to several form instances.
 */
namespace batch.App_Code
{
    /// <summary>
    /// 单例模式
    /// </summary>
    public class SingleObject
    {
        private SingleObject()
        {
        }

        private static SingleObject _single;

        /// <summary>
        /// The outer null check skips the lock once the instance exists. The inner check, made
        /// under locker, stops a thread that also passed the outer check from building a second
        /// instance.
        /// </summary>
        public static SingleObject GetSingle()
        {
            if (_single == null)
            {
                lock (locker)
                {//线程2被阻塞，等待线程1执行完，当执行完后线程2才执行  
                    if (_single == null)//线程3被阻塞，当线程2执行完之后 线程3才开始执行，由于单例对象已经被创建了，所以线程3不会调用构造方法了  
                    {
                        _single = new SingleObject();
                    }
                }
            }
            return _single;
        }

        /// <summary>
        /// These form references are plain settable properties, and locker does not guard them.
        /// </summary>
        public ForceIntoLinks forceForm { get; set; }

        public DbCategory dbcaForm { get; set; }

        public frmDocType frmDocType { get; set; }

        public FiltLinks filtLinks { get; set; }

        public FmMeeting fmmeet { get; set; }

        public FrmDbCate2 dbCate2 { get; set; }


        /// <summary>
        /// Initialized with the type, before GetSingle can run, even though it is declared last.
        /// </summary>
        private static readonly object locker = new object();
    }
}
