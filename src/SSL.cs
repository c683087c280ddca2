/*
 * Sets up TLS/SSL sessions over existing sockets by calling OpenSSL's native ssleay32 library
 * through P/Invoke. SSL initialises the library and creates one context for the chosen protocol,
 * and CreateOneSsl then makes one session per socket from that context. Each session writes
 * straight to the socket through a socket BIO. A client session completes its handshake at once
 * with SSL_connect. A server session gets its incoming bytes through OneSsl.Read, which pushes
 * them into a memory BIO and drives SSL_accept before any data is returned.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace CalsaRix
{
    /// <summary>
    /// Owns the shared context handle. Status tells whether setup got past library initialisation,
    /// and Dispose frees the context only in that case.
    /// </summary>
    public class SSL : IDisposable
    {
     
        [DllImport("ssleay32")]
        private static extern int SSL_library_init();

        [DllImport("ssleay32")]
        private static extern void SSL_load_error_strings();

        [DllImport("ssleay32")]
        private static extern IntPtr SSL_CTX_new(IntPtr method);

        [DllImport("ssleay32")]
        private static extern IntPtr SSLv2_method();

        [DllImport("ssleay32")]
        private static extern IntPtr SSLv3_method();

        [DllImport("ssleay32")]
        private static extern IntPtr SSLv23_method();

        [DllImport("ssleay32")]
        private static extern IntPtr TLSv1_method();

        [DllImport("ssleay32")]
        private static extern IntPtr SSL_new(IntPtr ctx);

        [DllImport("ssleay32")]
        private static extern void SSL_free(IntPtr ssl);

        [DllImport("ssleay32")]
        private static extern IntPtr BIO_new_socket(int sock, int close_flag);

        [DllImport("ssleay32")]
        private static extern IntPtr BIO_s_mem();

        [DllImport("ssleay32")]
        private static extern IntPtr BIO_new(IntPtr type);

        [DllImport("ssleay32")]
        private static extern void SSL_set_bio(IntPtr ssl, IntPtr rbio, IntPtr wbio);

        [DllImport("ssleay32")]
        private static extern int SSL_connect(IntPtr ssl);

        [DllImport("ssleay32")]
        private static extern void SSL_set_connect_state(IntPtr ssl);

        [DllImport("ssleay32")]
        private static extern void SSL_set_accept_state(IntPtr ssl);

        [DllImport("ssleay32")]
        private static extern int SSL_set_fd(IntPtr ssl, int fd);

        [DllImport("ssleay32")]
        private static extern void SSL_CTX_free(IntPtr ctx);

        [DllImport("ssleay32")]
        private static extern int ERR_get_error();

        [DllImport("ssleay32")]
        private static extern string ERR_error_string(long e, string buf);

        [DllImport("ssleay32")]
        private static extern int SSL_CTX_use_certificate_file(IntPtr ctx, string file);

        [DllImport("ssleay32")]
        private static extern int SSL_CTX_use_certificate_chain_file(IntPtr ctx, string file);

        [DllImport("ssleay32")]
        private static extern int SSL_CTX_use_PrivateKey_file(IntPtr ctx, string file, int type);

        [DllImport("ssleay32")]
        private static extern int SSL_CTX_use_RSAPrivateKey_ASN1(IntPtr ctx, Byte[] d, int len);

        [DllImport("ssleay32")]
        private static extern void SSL_CTX_set_default_passwd_cb_userdata(IntPtr ctx, IntPtr password);


        /// <summary>
        /// The client or server role is fixed here and decides both the read BIO and the handshake
        /// direction in CreateOneSsl.
        /// </summary>
        private CS eCS;
        private SSL_PROTOCOL sslProtocol;
        private bool bStatus;
        /// <summary>
        /// Stays zero until the constructor's switch matches a protocol value.
        /// </summary>
        private IntPtr intPtrCTX = IntPtr.Zero;

        public SSL(CS cs, SSL_PROTOCOL protocol)
        {
            this.eCS = cs;
            this.sslProtocol = protocol;

            // Status is set false first so any early return leaves the instance unusable:
            // CreateOneSsl then returns null and Dispose skips the free.
            this.Status = false;

            try
            {
                // SSL_library_init returns 1 on success. Any other value, or an exception such as
                // the DLL failing to load, ends construction with Status still false.
                if (1 != SSL_library_init())
                {
                    return;
                }

                SSL_load_error_strings();
            }
            catch
            {
                return;
            }

            // The context is created from the method table of the chosen protocol, and every
            // session this instance creates shares it.
            switch (protocol)
            {
                case SSL_PROTOCOL.SSLV2:
                    this.intPtrCTX = SSL_CTX_new(SSLv2_method());
                    break;
                case SSL_PROTOCOL.SSLV3:
                    this.intPtrCTX = SSL_CTX_new(SSLv3_method());
                    break;
                case SSL_PROTOCOL.SSLV23:
                    this.intPtrCTX = SSL_CTX_new(SSLv23_method());
                    break;
                case SSL_PROTOCOL.TLSV1:
                    this.intPtrCTX = SSL_CTX_new(TLSv1_method());
                    break;
            }

            this.Status = true;
        }

        public bool Status
        {
            get { return this.bStatus; }
            private set { this.bStatus = value; }
        }

        /// <summary>
        /// Only the shared context is freed here; sessions keep their own handles. Native
        /// exceptions are swallowed, so Dispose does not throw.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (this.Status)
                {
                    SSL_CTX_free(this.intPtrCTX);
                }
            }
            catch
            {
                ;
            }
        }

        public OneSsl CreateOneSsl(Socket socket)
        {
            if (!Status)
            {
                return null;
            }

            // The socket's OS handle is narrowed to int for the native call. A close flag of 0
            // means freeing the BIO leaves the socket open.
            IntPtr intPtrBIO = BIO_new_socket((int)socket.Handle.ToInt64(), 0);
            // This memory BIO starts empty. Only a server session reads from it, and Read fills it
            // with received bytes.
            IntPtr intPtrReadBio = BIO_new(BIO_s_mem());
            IntPtr intPtrSSL = SSL_new(this.intPtrCTX);

            OneSsl oneSSL = new OneSsl(intPtrSSL, intPtrReadBio);

            // A client reads its handshake replies from the socket itself; a server is fed
            // through the memory BIO by Read.
            SSL_set_bio(intPtrSSL, this.eCS == CS.CLIENT ? intPtrBIO : intPtrReadBio, intPtrBIO);

            // SSL_connect runs the whole client handshake over the socket and returns 1 on
            // success. Any other result falls through to the cleanup below, and the caller gets
            // null.
            if (this.eCS == CS.CLIENT)
            {
                SSL_set_connect_state(intPtrSSL);

                if (1 == SSL_connect(intPtrSSL))
                {
                    return oneSSL;
                }
            }
            else
            {
                // A server session is handed out before any handshake has taken place; the first
                // calls to Read drive SSL_accept.
                SSL_set_accept_state(intPtrSSL);

                return oneSSL;
            }

            // Freed here, so the finalizer of the OneSsl that is not handed out must not free it
            // again.
            GC.SuppressFinalize(oneSSL);
            SSL_free(intPtrSSL);


            return null;
        }
    }

    /// <summary>
    /// Holds one native session and the memory BIO that feeds it, both created by SSL.CreateOneSsl.
    /// </summary>
    public class OneSsl
    {
        [DllImport("ssleay32")]
        private static extern int SSL_read(IntPtr ssl, Byte[] buf, int num);

        [DllImport("ssleay32")]
        private static extern int SSL_write(IntPtr ssl, Byte[] buf, int num);

        [DllImport("ssleay32")]
        private static extern int SSL_shutdown(IntPtr ssl);

        [DllImport("ssleay32")]
        private static extern void SSL_free(IntPtr ssl);

        [DllImport("ssleay32")]
        private static extern int BIO_write(IntPtr bio, IntPtr data, int len);

        [DllImport("ssleay32")]
        private static extern int SSL_accept(IntPtr ssl);


        private IntPtr intPtrSSL;
        private IntPtr intPtrReadBIO;

        /// <summary>
        /// Stays false until SSL_accept succeeds; until then Read only advances the handshake.
        /// </summary>
        private bool ifConnected = false;

        public OneSsl(IntPtr ssl, IntPtr read_bio)
        {
            this.intPtrSSL = ssl;
            this.intPtrReadBIO = read_bio;
        }

        /// <summary>
        /// Shuts down and frees the native session when the object is collected, and swallows any
        /// native error.
        /// </summary>
        ~OneSsl()
        {
            try
            {
                SSL_shutdown(this.intPtrSSL);
                SSL_free(this.intPtrSSL);
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// SSL_write's result is returned unchanged: the count of bytes written when positive, or
        /// zero or a negative value on failure.
        /// </summary>
        public int Write(Byte[] buffer, int len)
        {
            return SSL_write(this.intPtrSSL, buffer, len);
        }

        /// <summary>
        /// The buffer carries received raw bytes in and decrypted bytes out. The first max bytes
        /// are copied through unmanaged memory into the read BIO, because BIO_write takes a
        /// pointer.
        /// </summary>
        public int Read(Byte[] buffer, int max)
        {
            Byte[] tmp = new Byte[max];

            IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(max);
            System.Runtime.InteropServices.Marshal.Copy(buffer, 0, intPtr, max);
            BIO_write(this.intPtrReadBIO, intPtr, max);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(intPtr);

            // For example, a first call carrying 200 handshake bytes feeds SSL_accept and returns
            // 0 even if the handshake completes on that call. Application data comes back only
            // from later calls.
            if (!this.ifConnected)
            {
                if (1 == SSL_accept(this.intPtrSSL))
                {
                    this.ifConnected = true;
                }
                return 0;
            }

            // SSL_read decrypts into the same buffer, overwriting the ciphertext that was just
            // copied from it. A negative result, such as when a record is still incomplete, is
            // reported as 0.
            int readLen = SSL_read(this.intPtrSSL, buffer, max);
            if (readLen < 0)
            {
                return 0;
            }

            return readLen;
        }

        public void Close()
        {
 
        }

    }
}
