/* Stand-in for dproxy.dll, the product's data proxy: languard only starts it and frees it. */
static int initialized;

void InitializeDproxy(void)
{
    initialized = 1;
}

void FreeResources(void)
{
    initialized = 0;
}
