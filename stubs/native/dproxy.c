/* Stand-in for dproxy.dll, the product's data proxy: languard only starts it and frees it,
   and this stand-in holds nothing to start or free. */
void InitializeDproxy(void)
{
}

void FreeResources(void)
{
}
