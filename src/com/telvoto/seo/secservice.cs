using System;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Web.Services.Description;
using System.Runtime.CompilerServices;

namespace SEC.com.telvoto.seo
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SECServiceSoap", Namespace="http://tempuri.org/")]
    public class SECService : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        private System.Threading.SendOrPostCallback GetDataXMLOperationCompleted;
		private System.Threading.SendOrPostCallback GetDataXMLByGzipOperationCompleted;
		private System.Threading.SendOrPostCallback UpdateSQLOperationCompleted;
        private bool useDefaultCredentialsSetExplicitly;

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public SECService()
        {
            this.Url = SEC.Properties.Settings.Default.万能点击精灵_com_telvoto_seo_SECService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true))
            {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else
            {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                return base.Url;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set
            {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false)))
                {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                return base.UseDefaultCredentials;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set
            {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event GetDataXMLCompletedEventHandler GetDataXMLCompleted;
        
        public event GetDataXMLByGzipCompletedEventHandler GetDataXMLByGzipCompleted;

        public event UpdateSQLCompletedEventHandler UpdateSQLCompleted;

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetDataXML", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetDataXML(string s_sql, string s_pwd)
        {
            object[] results = this.Invoke("GetDataXML", new object[] {
                        s_sql,
                        s_pwd});
            return ((string[])(results[0]));
        }
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void GetDataXMLAsync(string s_sql, string s_pwd)
        {
            this.GetDataXMLAsync(s_sql, s_pwd, null);
        }
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void GetDataXMLAsync(string s_sql, string s_pwd, object userState)
        {
            if ((this.GetDataXMLOperationCompleted == null))
            {
                this.GetDataXMLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDataXMLOperationCompleted);
            }
            this.InvokeAsync("GetDataXML", new object[] {
                        s_sql,
                        s_pwd}, this.GetDataXMLOperationCompleted, userState);
        }
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void OnGetDataXMLOperationCompleted(object arg)
        {
            if ((this.GetDataXMLCompleted != null))
            {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.GetDataXMLCompleted(this, new GetDataXMLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetDataXMLByGzip", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetDataXMLByGzip(string s_sql, string s_pwd)
        {
            object[] results = this.Invoke("GetDataXMLByGzip", new object[] {
                        s_sql,
                        s_pwd});
            return ((byte[])(results[0]));
        }
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void GetDataXMLByGzipAsync(string s_sql, string s_pwd)
        {
            this.GetDataXMLByGzipAsync(s_sql, s_pwd, null);
        }
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void GetDataXMLByGzipAsync(string s_sql, string s_pwd, object userState)
        {
            if ((this.GetDataXMLByGzipOperationCompleted == null))
            {
                this.GetDataXMLByGzipOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDataXMLByGzipOperationCompleted);
            }
            this.InvokeAsync("GetDataXMLByGzip", new object[] {
                        s_sql,
                        s_pwd}, this.GetDataXMLByGzipOperationCompleted, userState);
        }
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void OnGetDataXMLByGzipOperationCompleted(object arg)
        {
            if ((this.GetDataXMLByGzipCompleted != null))
            {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.GetDataXMLByGzipCompleted(this, new GetDataXMLByGzipCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
		
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdateSQL", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void UpdateSQL(string s_sql, string s_pwd) {
			this.Invoke("UpdateSQL", new object[] {
						s_sql,
						s_pwd});
		}
		
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void UpdateSQLAsync(string s_sql, string s_pwd) {
			this.UpdateSQLAsync(s_sql, s_pwd, null);
		}
		
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void UpdateSQLAsync(string s_sql, string s_pwd, object userState) {
			if ((this.UpdateSQLOperationCompleted == null)) {
				this.UpdateSQLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateSQLOperationCompleted);
			}
			this.InvokeAsync("UpdateSQL", new object[] {
						s_sql,
						s_pwd}, this.UpdateSQLOperationCompleted, userState);
		}
		
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void OnUpdateSQLOperationCompleted(object arg) {
			if ((this.UpdateSQLCompleted != null)) {
				InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
				this.UpdateSQLCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private bool IsLocalFileSystemWebService(string url)
        {
            if (((url == null) 
                        || (url == string.Empty)))
            {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0)))
            {
                return true;
            }
            return false;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetDataXMLCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal GetDataXMLCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public string[] Result
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetDataXMLByGzipCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal GetDataXMLByGzipCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public byte[] Result
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void GetDataXMLCompletedEventHandler(object sender, GetDataXMLCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void GetDataXMLByGzipCompletedEventHandler(object sender, GetDataXMLByGzipCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void UpdateSQLCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
	
}
