using System;

namespace CalsaRix
{
    /// <summary>
    /// Byte FIFO capped at dataBuffMaxSize. Every Enqueue and Dequeue replaces the whole backing
    /// array, so each call copies every byte held.
    /// </summary>
    public class TcpQueue
    {
        /// <summary>
        /// 1048560 bytes is 16 bytes less than 1 MiB (1048576).
        /// </summary>
        private readonly int dataBuffMaxSize = 1048560;
        private byte[] ucaryDb = new byte[0];
        private bool modify = false;
        /// <summary>
        /// available space
        /// </summary>
        public int Space
        {
            get
            {
                return dataBuffMaxSize - ucaryDb.Length;
            }
        }
        /// <summary>
        /// used space
        /// </summary>
        public int Length
        {
            get
            {
                return ucaryDb.Length;
            }
        }
        /// <summary>
        /// enqueue
        /// </summary>
        /// <param name="buf">data</param>
        /// <param name="len">data size</param>
        /// <returns>enqueue data size</returns>
        public int Enqueue(byte[] buf, int len)
        {
            if (Space == 0)//queue is full
                return 0;
            lock (this)
            {
                // Partial enqueue: with Space 100 and len 300, only the first 100 bytes of buf are
                // stored and 100 is returned, so the caller must resend the rest.
                if (Space < len)//free is not enough
                {
                    len = Space;
                }
                byte[] newBuffer = new byte[ucaryDb.Length + len];                                  //make a new array
                Buffer.BlockCopy(ucaryDb, 0, newBuffer, 0, ucaryDb.Length);            //old queue buffer data copy to new buffer
                Buffer.BlockCopy(buf, 0, newBuffer, ucaryDb.Length, len);        //new temperary buffer data copy to queue buffer
                ucaryDb = newBuffer;                                                    //move queue buffer pointer to new buffer
                modify = true;
            }
            return len;
        }
        /// <summary>
        /// dequeue
        /// </summary>
        /// <param name="len">dequeue data size</param>
        /// <returns>data</returns>
        public byte[] Dequeue(int len)
        {
            // Returns null, not an empty array, when nothing is held or len is 0. modify is set on
            // enqueue and cleared once the buffer drains.
            if (ucaryDb.Length == 0 || len == 0 || !modify)//if queue is empty -> return
                return null;
            lock (this)
            {
                // Asking for more than is held returns only what is held, e.g. 50 bytes when 80
                // are requested.
                if (ucaryDb.Length < len)//queue data size is not enough
                {
                    len = ucaryDb.Length;
                }
                byte[] dequeued = new byte[len];                                       //dequeue buffer
                byte[] remaining = new byte[ucaryDb.Length - len];                                      //left queue buffer
                Buffer.BlockCopy(ucaryDb, 0, dequeued, 0, len);                             //dequeue data copy
                Buffer.BlockCopy(ucaryDb, len, remaining, 0, ucaryDb.Length - len);    //left data copy
                ucaryDb = remaining;                                                    //move queue buffer pointer to left buffer
                if (ucaryDb.Length == 0)
                    modify = false;
                return dequeued;
            }
        }
    }
}
