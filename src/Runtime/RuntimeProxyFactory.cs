namespace Runtime
{
    static class RuntimeProxyFactory
    {
        /// <summary>
        /// Make a new instance of the <see cref="IRuntimeProxy"/>
        /// </summary>
        /// <returns>A new <see cref="IRuntimeProxy"/> object</returns>
        public static IRuntimeProxy MakeRuntimeProxy()
        {
            // Each call builds a new adapter, which starts its own runtime host. The caller owns
            // it and must dispose it.
            return new RuntimeProxyAdapter(new RuntimeServiceProxy());
        }

    }
}
