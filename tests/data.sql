INSERT INTO EMPRESA VALUES ('E1', 'Norte', TRUE), ('E2', 'Sur', TRUE), ('E3', 'Cerrada', FALSE);
INSERT INTO MODULO VALUES ('/ventas', 'Ventas'), ('/compras', 'Compras');
INSERT INTO OPCION (C_MODULO, NOMBRE, URL) VALUES
    ('/ventas', 'Facturas & Boletas', '/Ventas/Facturas'), ('/ventas', 'Clientes', '/Ventas/Clientes'), ('/compras', 'Ordenes', '/Compras/Ordenes');
INSERT INTO USUARIO_MODULO VALUES ('U1', 'E1', '/ventas'), ('U1', 'E1', '/compras'), ('U1', 'E2', '/ventas'), ('U1', 'E3', '/compras');
