<?xml version="1.0" encoding="utf-8"?>
<!-- The transmission page: the TransmissionDialog model's Style and Script, and the places the script fills. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="no"/>
  <xsl:template match="/TransmissionDialog">
    <html>
      <head>
        <meta http-equiv="X-UA-Compatible" content="IE=edge"/>
        <style type="text/css"><xsl:value-of select="Style"/></style>
        <script type="text/javascript"><xsl:value-of select="Script"/></script>
      </head>
      <body>
        <div id="header"></div>
        <div id="transmissions"></div>
        <div id="footer"></div>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
