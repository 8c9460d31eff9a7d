namespace LansaNo.Properties {
    
    
    /// <summary>
    /// 程序资源。loading 为等待动画图片（此处为空白占位图片），以嵌入资源方式存放。
    /// </summary>
    internal class Resources {
        
        private static global::System.Drawing.Bitmap _loading;
        
        internal static global::System.Drawing.Bitmap loading {
            get {
                if (_loading == null) {
                    global::System.IO.Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("LansaNo.Properties.loading.gif");
                    _loading = new global::System.Drawing.Bitmap(stream);
                }
                return _loading;
            }
        }
    }
}
