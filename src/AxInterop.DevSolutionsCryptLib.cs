/*
 * Hosts a registered ActiveX encryption component inside a Windows Forms control and forwards
 * property sets and method calls to it. The control's COM instance is created by the AxHost base,
 * after which AttachInterfaces casts it to IDSCrypt and stores it in the ocx field. That field is
 * the only state shared by the members. Each setter and method first checks it and then passes its
 * arguments straight through to the COM object, returning the integer result unchanged. The
 * control must therefore be created before any member is used, or the call throws.
 */
namespace AxDevSolutionsCryptLib
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// AxHost class for CryptLib ActiveX Control
    /// </summary>
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{2b4f65db-8dcf-4611-ac9d-cce43fcb752f}")]
    public class AxDSCrypt : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// Typed COM interface of the hosted instance. It stays null until AttachInterfaces
        /// succeeds, so every member below tests it before use.
        /// </summary>
        private DevSolutionsCryptLib.IDSCrypt ocx;

        /// <summary>
        /// Passes the same CLSID as the ClsidAttribute above so that AxHost creates that registered
        /// class. The COM object itself is only created later, when the control is created, not
        /// here.
        /// </summary>
        public AxDSCrypt() : 
                base("2b4f65db-8dcf-4611-ac9d-cce43fcb752f")
        {
        }
        
        /// <summary>
        /// Write-only property that forwards to COM dispatch id 2. Browsable false and Hidden
        /// serialization keep it out of the property grid and out of designer-generated code, so it
        /// is only ever set from code at run time.
        /// </summary>
        [DispId(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual DevSolutionsCryptLib.AlgID Algorithm
        {
            set
            {
                if ((this.ocx == null))
                {
                    // Setting this before the control exists throws rather than caching the value.
                    // Settings made before creation are therefore lost, and callers must set them
                    // after the control has been created.
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Algorithm", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Algorithm = value;
            }
        }
        
        /// <summary>
        /// PasswordType shares the Format enum with the four encrypt and decrypt input and output
        /// types below. Each is set independently, and the wrapper does not check or combine them.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [DispId(5)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual DevSolutionsCryptLib.Format PasswordType
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PasswordType", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PasswordType = value;
            }
        }
        
        /// <summary>
        /// Forwards to dispatch id 6. The wrapper passes the enum value unchecked, so any range
        /// checking is left to the COM object.
        /// </summary>
        [DispId(6)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual DevSolutionsCryptLib.Padding PaddingType
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PaddingType", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PaddingType = value;
            }
        }
        
        /// <summary>
        /// Write-only, like the other properties. There is no getter, so the current mode cannot be
        /// read back through this wrapper.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [DispId(7)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual DevSolutionsCryptLib.Mode ModeType
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ModeType", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ModeType = value;
            }
        }
        
        /// <summary>
        /// KeyLength and BlockLength are separate enums set one at a time. The wrapper imposes no
        /// order between these setters.
        /// </summary>
        [DispId(9)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual DevSolutionsCryptLib.KeyLength KeyLength
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("KeyLength", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.KeyLength = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        [DispId(10)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual DevSolutionsCryptLib.BlockLength BlockLength
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlockLength", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BlockLength = value;
            }
        }
        
        /// <summary>
        /// The next four properties carry dispatch ids 13 to 16 and all take the Format enum. They
        /// are forwarded exactly like the properties above.
        /// </summary>
        [DispId(13)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual DevSolutionsCryptLib.Format EncryptInputType
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EncryptInputType", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.EncryptInputType = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        [DispId(14)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual DevSolutionsCryptLib.Format EncryptOutputType
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EncryptOutputType", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.EncryptOutputType = value;
            }
        }
        
        [DispId(15)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual DevSolutionsCryptLib.Format DecryptInputType
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DecryptInputType", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DecryptInputType = value;
            }
        }
        
        [DispId(16)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual DevSolutionsCryptLib.Format DecryptOutputType
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DecryptOutputType", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DecryptOutputType = value;
            }
        }
        
        /// <summary>
        /// Typed as object, so any value is marshalled to COM as a VARIANT without type checking
        /// here. A wrong type only fails inside the COM call.
        /// </summary>
        [DispId(17)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual object InitialVector
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("InitialVector", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.InitialVector = value;
            }
        }
        
        /// <summary>
        /// Uses the MethodInvoke kind in its exception, unlike the PropertySet kind used by the
        /// setters, so callers can tell which sort of access failed. The string goes to COM
        /// unchanged, and its integer result comes back unchanged.
        /// </summary>
        public virtual int UnlockKey(string strKey)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UnlockKey", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.UnlockKey(strKey);
        }
        
        /// <summary>
        /// vaKey is passed by ref straight through to the COM call. Whatever value the call leaves
        /// in it is what the caller sees afterwards.
        /// </summary>
        public virtual int FileDecrypt(string bstrSouceFilePath, ref object vaKey, string bstrDestinationFilePath)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FileDecrypt", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.FileDecrypt(bstrSouceFilePath, ref vaKey, bstrDestinationFilePath);
        }
        
        /// <summary>
        /// Has the same shape as FileDecrypt and forwards the source path, key and destination path
        /// in that order.
        /// </summary>
        public virtual int FileEncrypt(string bstrSouceFilePath, ref object vaKey, string bstrDestinationFilePath)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FileEncrypt", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.FileEncrypt(bstrSouceFilePath, ref vaKey, bstrDestinationFilePath);
        }
        
        /// <summary>
        /// endStream is marked Optional, so a C# caller that omits it passes default(int), which is
        /// 0. The source and key are passed by ref, and the output arrives only through the out
        /// parameter.
        /// </summary>
        public virtual int Decrypt(ref object vaSourceData, ref object vaSecretKey, out object vaOutputData, [Optional] int endStream)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Decrypt", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Decrypt(ref vaSourceData, ref vaSecretKey, out vaOutputData, endStream);
        }
        
        /// <summary>
        /// Mirrors Decrypt, including the optional endStream and the by-ref source and key. The int
        /// return is passed back without interpretation.
        /// </summary>
        public virtual int Encrypt(ref object vaSourceData, ref object vaSecretKey, out object vaOutputData, [Optional] int endStream)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Encrypt", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Encrypt(ref vaSourceData, ref vaSecretKey, out vaOutputData, endStream);
        }
        
        /// <summary>
        /// AxHost calls this once the ActiveX object exists. This is the only place ocx is
        /// assigned.
        /// </summary>
        protected override void AttachInterfaces()
        {
            // Any failure, such as the object not supporting IDSCrypt, is discarded here. In that
            // case ocx stays null, and the first later member access throws
            // InvalidActiveXStateException instead of the original error.
            try
            {
                this.ocx = ((DevSolutionsCryptLib.IDSCrypt)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }
    }
}
